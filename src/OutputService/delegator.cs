/*
 * Connects native callers to managed objects and runs the module's load and unload lifecycle. For
 * the data-model factory, the first 8 bytes of the caller's object point to an 8-byte native
 * block, and that block holds a GCHandle whose target is the factory. Each factory wrapper follows
 * that chain, copies native strings into managed strings and returns the factory's 64-bit ids, or
 * 0 or false when no factory is attached. The DWARF reader and the load error message use a single
 * level instead, with the GCHandle stored directly in the first 8 bytes. Many small helpers read
 * raw pointers inside native containers at fixed offsets and strides, and a packed 32-bit datatype
 * word is decoded and updated in place. The lifecycle code keeps a shared load counter in bjq,
 * records a stage-specific error message, runs exit callbacks once on domain unload and
 * reference-counts a monitor object for managed state.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Vector.MCD.LinkMap.DataModel;

internal partial class Module1
{
    /// <summary>
    /// Set to 1 by the first OnDomainUnload that gets past its ExitRegistered check.
    /// Interlocked.Exchange on this field lets only that first unload run the exit callbacks.
    /// ResetUnloadStarted puts it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int UnloadStarted;
    /// <summary>
    /// ResetPrimaryProgress returns this marker to NotStarted; the three sibling markers below each
    /// have a matching Reset method.
    /// </summary>
    [FixedAddressValueType]
    internal static d.Progress PrimaryProgress;
    [FixedAddressValueType]
    internal static d.Progress SecondaryProgress;
    /// <summary>
    /// OnDomainUnload does nothing while this is 0, so unload runs exit callbacks only after it has
    /// been set nonzero. ResetExitRegistered clears it.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitRegistered;
    /// <summary>
    /// Cleared by ResetNativeStartupFailed.
    /// </summary>
    [FixedAddressValueType]
    internal static bool NativeStartupFailed;
    [FixedAddressValueType]
    internal static d.Progress TertiaryProgress;
    [FixedAddressValueType]
    internal static d.Progress QuaternaryProgress;
    /// <summary>
    /// End marker of the per-app-domain exit list. _initatexit_app_domain sets it equal to
    /// __onexitbegin_app_domain, so a freshly set-up list holds no entries.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// When non-null, GetManagedStateValue rebuilds a GCHandle from this pointer.
    /// SetManagedStateValue sets it to null before passing the new value to cxo.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* ManagedStateHandle;
    /// <summary>
    /// Counts EnterManagedState calls that have no matching ExitManagedState yet. When
    /// ExitManagedState brings it to 0, cxq runs.
    /// </summary>
    [FixedAddressValueType]
    internal static int ManagedStateRefCount;
    /// <summary>
    /// Capacity of the app-domain exit list in slots. It is set to 32 because the first buffer is
    /// 256 bytes and each slot holds one 8-byte function pointer.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;
    /// <summary>
    /// Start of the app-domain exit list, stored in the form EncodePointer returns, so
    /// DecodePointer must be applied before it is dereferenced.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Kernel32 import that reverses EncodePointer. The exit-list pointers stored by both
    /// _initatexit functions are kept encoded and need this before use.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static unsafe extern void* DecodePointer(void* _Ptr);

    /// <summary>
    /// Kernel32 import that the _initatexit functions apply to their newly allocated exit-list
    /// buffers before storing them.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    public static unsafe extern void* EncodePointer(void* _Ptr);

    /// <summary>
    /// Native entry with an empty library name. ResetUnmanagedState forwards to it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern void ResetNativeState();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe void FreeNativeString(sbyte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern int __CxxQueryExceptionSize();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    /// <summary>
    /// Native allocator called here with fixed sizes: 8 bytes for the factory handle block and 40
    /// bytes for the resource manager. Both callers test the result for null before constructing
    /// anything in it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe void* AllocateNative(ulong p0);

    /// <summary>
    /// Returns the narrow character buffer of a native string object. Every string conversion below
    /// passes this pointer to new string(sbyte*), which copies bytes up to the first zero byte into
    /// a new managed string.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe sbyte* ReadAtlCharBuffer(ATL.bm* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe void* memmove(void* p0, void* p1, ulong p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ZeroMemory(void* p0, ulong p1);

    /// <summary>
    /// Sized release paired with AllocateNative in the construction guards. It is called only when
    /// the constructor step throws after a non-null allocation.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, ulong p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe ATL.ac* AppendNativeString(ATL.ac* p0, char* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe ATL.IAtlStringMgr* AfxGetStringManager();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe ATL.bm* ConvertAtlBuffer(ATL.bm* p0, ATL.IAtlStringMgr* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe void DisposeAtlBuffer(ATL.bm* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe void DisposeAtlString(ATL.ac* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe void* AllocateAtlBuffer(ulong p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe void FreeNativeBlock(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe ulong _mbclen(byte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe void CopyMultiByteChar(byte* p0, byte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern int tolower(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern int toupper(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe void DisposeNativeString(sbyte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe void* memchr(void* p0, int p1, ulong p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe int _controlfp_s(uint* p0, uint p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe HINSTANCE__* LoadLibraryExA(sbyte* p0, void* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe ATL.ac* AssignAtlString(ATL.ac* p0, ATL.ac* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe ATL.ac* AssignAtlStringFromNative(ATL.ac* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe ATL.ac* InitAtlString(ATL.ac* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe VAttributeValue* InitAttributeValue(VAttributeValue* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DisposeAttributeString(VAttributeString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe VDataTypeNameEntryStruct* InitDataTypeNameEntry(VDataTypeNameEntryStruct* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DisposeDataTypeNameEntry(VDataTypeNameEntryStruct* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DisposeStdObject(NativeBlock40Bytes116* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern void __std_terminate();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DisposeCompileUnitHeader(VCompileUnitHeader* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe VCompileUnitHeader* CopyCompileUnitHeader(VCompileUnitHeader* p0, VCompileUnitHeader* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DisposeStdVector(NativeBlock40Bytes113* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern int NextRandom();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe void* malloc(ulong p0);

    /// <summary>
    /// Takes a 64-bit offset but only an int byte count. ReadElfBufferUlong and ReadElfBufferUint
    /// narrow their counts to fit this parameter.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool ReadElfBuffer(VElfBuffer* p0, ulong p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DisposeElfFileCache(VElfFileCache* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void GetMapStartPosition(VMapStringToPtr* p0, __POSITION** p1, sbyte** p2, void** p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DisposeStringMap(VMapStringToPtr* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe VMapStringToPtr* InitStringMap(VMapStringToPtr* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe void FreeCMemory(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe VDemanglingOptions* InitDemanglingOptions(VDemanglingOptions* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DisposeDemanglingOptions(VDemanglingOptions* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CleanProcessingMaps(VElfFile* p0);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool ReadDwarfSections(VElfFile* p0, VDWARFReaderWrapper* p1);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool IsElfValid(VElfFile* p0);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool HasElfSymbols(VElfFile* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void SetErrorState(ELFReadErrorEnum p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReportElfError(ATL.ac* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe VElfFile* OpenElfFile(VElfFile* p0, sbyte* p1, [MarshalAs(UnmanagedType.U1)] bool p2, VDWARFReaderWrapper* p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CloseElfFile(VElfFile* p0);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool HasDebugInfo(VElfFile* p0);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool HasSectionHeaders(VElfFile* p0);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool ValidateElfHeader(VElfFile* p0);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool ReadElfSymbol(Elf32_Sym* p0, VElfBuffer* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetElfSectionName(VElfFile* p0, sbyte* p1, int p2, uint p3);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool ReadCoffHeader(VElfFile* p0, VCoffFileHeader* p1);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool ValidateCoffHeader(VElfFile* p0, VCoffFileHeader* p1);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool IsKnownFormat(sbyte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ResetElfState();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ResetElfCache();

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool IsElfLoaded(VElfFile* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseElfName(sbyte* p0);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool MatchElfName(VElfNameObject* p0, sbyte* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DisposeSymbolMap(VElfSymbolMap* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DisposeSymbolNamesMap(VElfSymbolNamesMap* p0);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool HasSymbolTable(VElfFile* p0);

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bool HasStringTable(VElfFile* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe sbyte* GetAtlBufferChars(ATL.bm* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe int CompareAtlString(ATL.ac* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe int CompareNativePrefix(sbyte* p0, sbyte* p1, ulong p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* GetElfBufferChars(VElfBuffer* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* utStrNCpy(sbyte* p0, sbyte* p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe int strcpy_s(sbyte* p0, ulong p1, sbyte* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DisposeElfBuffer(VElfBuffer* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe VElfBuffer* InitElfBuffer(VElfBuffer* p0, VElfFile* p1, int p2, VElfFileCache* p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** FindInStringMap(VMapStringToPtr* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe VDWARFReaderWrapper* InitDwarfReader(VDWARFReaderWrapper* p0, VDWARFReaderWrapperBridge* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InitCriticalSection(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CAtlComModule* InitAtlComModule(ATL.CAtlComModule* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void TermAtlComModule(ATL.CAtlComModule* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void RegisterAtlComModule(ATL.CAtlComModule* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern uint GetLastError();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern int AfxIsModuleDll();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InternalDllMain(HINSTANCE__* p0, uint p1, void* p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe HINSTANCE__* AfxGetInstanceHandleHelper();

    /// <summary>
    /// Called with a null instance and a null reserved pointer. PostRawDllMainHandler and
    /// RegisterPostExit pass reason 1, and RunPostExitCallback passes reason 0, which are the
    /// Windows DllMain process attach and detach codes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int RawDllMain(HINSTANCE__* p0, uint p1, void* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern void _cexit();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern void Sleep(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern void abort();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    internal static extern void terminate();

    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern bool _Init_thread_wait(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_notify();

    /// <summary>
    /// Views the native string object as the buffer type ReadAtlCharBuffer expects and copies its
    /// bytes into a managed string. GetDNetString does the same.
    /// </summary>
    internal static unsafe string DNetString(ATL.ac* cStr)
    {
        return new string(ReadAtlCharBuffer((ATL.bm*)cStr));
    }
    /// <summary>
    /// Maps a BasicType value and a byte length to the data model's BasicTypes key. Integer and
    /// float kinds take their width from length, so btInt with length 4 gives btInt32_key and
    /// btFloat with length 2 gives btFloat16_key. The remaining kinds ignore length.
    /// </summary>
    internal static BasicTypes GetManagedBasicType(BasicType diaSdkBasicType, ulong length)
    {
        switch (diaSdkBasicType)
        {
            case BasicType.btNoType:
                return BasicTypes.btNoType_key;
            case BasicType.btVoid:
                return BasicTypes.btVoid_key;
            case BasicType.btChar:
                return BasicTypes.btChar_key;
            case BasicType.btWChar:
                return BasicTypes.btWChar_key;
            case BasicType.btInt:
                // Only lengths 1, 2, 4 and 8 select a signed width. Any other length, such as 0 or
                // 16, reaches the btFloat64_key return below.
                switch (length)
                {
                    case 1uL:
                        return BasicTypes.btInt8_key;
                    case 2uL:
                        return BasicTypes.btInt16_key;
                    case 4uL:
                        return BasicTypes.btInt32_key;
                    case 8uL:
                        return BasicTypes.btInt64_key;
                }
                // Fallback for signed lengths not matched above. The unsigned and float branches
                // use the same fallback.
                return BasicTypes.btFloat64_key;
            case BasicType.btUInt:
                // Unsigned integers follow the signed pattern, so btUInt with length 8 gives
                // btUInt64_key.
                switch (length)
                {
                    case 1uL:
                        return BasicTypes.btUInt8_key;
                    case 2uL:
                        return BasicTypes.btUInt16_key;
                    case 4uL:
                        return BasicTypes.btUInt32_key;
                    case 8uL:
                        return BasicTypes.btUInt64_key;
                }
                return BasicTypes.btFloat64_key;
            case BasicType.btFloat:
                // Float accepts lengths 2, 4 and 8. A length of 10 or 16 falls through to
                // btFloat64_key, the same key an 8-byte float gets.
                switch (length)
                {
                    case 2uL:
                        return BasicTypes.btFloat16_key;
                    case 4uL:
                        return BasicTypes.btFloat32_key;
                    case 8uL:
                        return BasicTypes.btFloat64_key;
                }
                return BasicTypes.btFloat64_key;
            // These kinds have no data-model counterpart and map to btNoType_key, the same result
            // as values handled by the default branch.
            case BasicType.btBCD:
            case BasicType.btCurrency:
            case BasicType.btDate:
            case BasicType.btVariant:
            case BasicType.btComplex:
            case BasicType.btBit:
            case BasicType.btBSTR:
            case BasicType.btHresult:
                return BasicTypes.btNoType_key;
            case BasicType.btBool:
                return BasicTypes.btBool_key;
            case BasicType.btLong:
                return BasicTypes.btLong_key;
            case BasicType.btULong:
                return BasicTypes.btULong_key;
            case BasicType.btLongDouble:
                return BasicTypes.btLongDouble_key;
            // Fixed-width kinds ignore length: btDouble always maps to btFloat64_key and btShort
            // always maps to btInt16_key, whatever length says.
            case BasicType.btDouble:
                return BasicTypes.btFloat64_key;
            case BasicType.btShort:
                return BasicTypes.btInt16_key;
            case BasicType.btUShort:
                return BasicTypes.btUInt16_key;
            case BasicType.btLongLong:
                return BasicTypes.btInt64_key;
            case BasicType.btULongLong:
                return BasicTypes.btUInt64_key;
            default:
                return BasicTypes.btNoType_key;
        }
    }

    /// <summary>
    /// Builds the two-level link that the other factory methods read back. The first 8 bytes of
    /// self receive a pointer to an 8-byte native block. That block holds a GCHandle, and the
    /// handle's target becomes a new FactoryForCliClient. Returns self.
    /// </summary>
    internal static unsafe VCLIFactoryWrapper* CreateFactoryWrapper(VCLIFactoryWrapper* self)
    {
        VCLIFactoryWrapperPrivate* ptr = (VCLIFactoryWrapperPrivate*)AllocateNative(8uL);
        // flag turns true once the block is either set up or known to be null, so the finally
        // releases the block only when AllocFactoryHandle throws.
        bool flag = false;
        VCLIFactoryWrapperPrivate* ptr2;
        try
        {
            if (ptr != null)
            {
                // Writes a new GCHandle with a null target into the block. The factory is attached
                // only after the block address has been stored in self.
                AllocFactoryHandle((af*)ptr);
                ptr2 = ptr;
                flag = true;
            }
            else
            {
                ptr2 = null;
                flag = true;
            }
        }
        finally
        {
            if (!flag)
            {
                delete(ptr, 8uL);
            }
        }
        *(long*)self = (long)ptr2;
        // Attaches the factory as the handle's target. Until this runs, GetFactoryIfValid sees a
        // null target, and every wrapper returns 0 or false.
        SetFactoryHandle((af*)*(long*)self, new Vector.MCD.LinkMap.DataModel.Factory.FactoryForCliClient());
        return self;
    }
    /// <summary>
    /// Does nothing when self holds no block pointer or when the handle target is null. Otherwise
    /// it forwards the flag to the factory's SetTransformed.
    /// </summary>
    internal static unsafe void SetFactoryTransformed(VCLIFactoryWrapper* self, [MarshalAs(UnmanagedType.U1)] bool transformedDataModel)
    {
        // The first 8 bytes of self hold the block pointer written by CreateFactoryWrapper. A
        // value of 0 means no block exists.
        ulong num = (ulong)(*(long*)self);
        if (num != 0 && GetFactoryIfValid((af*)num) != null)
        {
            GetFactoryFromHandle((af*)*(long*)self).SetTransformed(transformedDataModel);
        }
    }
    /// <summary>
    /// Returns 0 when no factory is attached. Every Get and Create wrapper below uses this same
    /// two-step guard and 0 result.
    /// </summary>
    internal static unsafe ulong GetGlobalNamespaceId(VCLIFactoryWrapper* self)
    {
        ulong num = (ulong)(*(long*)self);
        // The guard first reads the block pointer and then the handle target through
        // GetFactoryIfValid. Both must pass before GetFactoryFromHandle repeats the same lookup
        // for the actual call.
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        return GetFactoryFromHandle((af*)*(long*)self).GetGlobalNamespace();
    }

    /// <summary>
    /// Copies the native name into a managed string, then passes the name and the parent scope id
    /// to the factory's GetNamespace.
    /// </summary>
    internal static unsafe ulong GetNamespaceId(VCLIFactoryWrapper* self, ATL.ac* namespaceName, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        // new string copies the bytes, so the native buffer is read only during this conversion
        // and is not referenced by the factory call.
        string namespaceName2 = new string(ReadAtlCharBuffer((ATL.bm*)namespaceName));
        return GetFactoryFromHandle((af*)*(long*)self).GetNamespace(namespaceName2, objIdParentScope);
    }

    /// <summary>
    /// Same guard and conversion as GetNamespaceId, but it calls CreateNamespace.
    /// sGetSymbolTableBaseEntryTypeObjId shows the pairing used in this file: a Get returning 0
    /// followed by a Create.
    /// </summary>
    internal static unsafe ulong CreateNamespaceId(VCLIFactoryWrapper* self, ATL.ac* namespaceName, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string namespaceName2 = new string(ReadAtlCharBuffer((ATL.bm*)namespaceName));
        return GetFactoryFromHandle((af*)*(long*)self).CreateNamespace(namespaceName2, objIdParentScope);
    }

    /// <summary>
    /// Block scopes are keyed by an identifier string plus a parent scope id, in the same way as
    /// namespaces.
    /// </summary>
    internal static unsafe ulong GetBlockScopeId(VCLIFactoryWrapper* self, ATL.ac* blockIdentifier, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string blockIdentifier2 = new string(ReadAtlCharBuffer((ATL.bm*)blockIdentifier));
        return GetFactoryFromHandle((af*)*(long*)self).GetBlockScope(blockIdentifier2, objIdParentScope);
    }
    internal static unsafe ulong CreateBlockScopeId(VCLIFactoryWrapper* self, ATL.ac* blockIdentifier, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string blockIdentifier2 = new string(ReadAtlCharBuffer((ATL.bm*)blockIdentifier));
        return GetFactoryFromHandle((af*)*(long*)self).CreateBlockScope(blockIdentifier2, objIdParentScope);
    }
    /// <summary>
    /// Compile units are looked up by name alone, with no parent scope id.
    /// </summary>
    internal static unsafe ulong GetCompileUnitId(VCLIFactoryWrapper* self, ATL.ac* compileUnitName)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string compileUnitName2 = new string(ReadAtlCharBuffer((ATL.bm*)compileUnitName));
        return GetFactoryFromHandle((af*)*(long*)self).GetCompileUnit(compileUnitName2);
    }

    internal static unsafe ulong CreateCompileUnitId(VCLIFactoryWrapper* self, ATL.ac* compileUnitName)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string compileUnitName2 = new string(ReadAtlCharBuffer((ATL.bm*)compileUnitName));
        return GetFactoryFromHandle((af*)*(long*)self).CreateCompileUnit(compileUnitName2);
    }
    /// <summary>
    /// Uses the single factory call GetOrCreateCompileUnit, so compile units need no separate
    /// Get-then-Create pairing.
    /// </summary>
    internal static unsafe ulong GetOrCreateCompileUnitId(VCLIFactoryWrapper* self, ATL.ac* compileUnitName)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string compileUnitName2 = new string(ReadAtlCharBuffer((ATL.bm*)compileUnitName));
        return GetFactoryFromHandle((af*)*(long*)self).GetOrCreateCompileUnit(compileUnitName2);
    }

    /// <summary>
    /// Converts the raw basic type and length through GetManagedBasicType before the lookup. For
    /// example, btUInt with length 2 is looked up as btUInt16_key under objIdParentScope.
    /// </summary>
    internal static unsafe ulong GetBasicTypeId(VCLIFactoryWrapper* self, global::BasicType basicType, ulong length, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        BasicTypes managedBasicType = GetManagedBasicType(basicType, length);
        return GetFactoryFromHandle((af*)*(long*)self).GetBaseEntryType(managedBasicType, objIdParentScope);
    }
    /// <summary>
    /// Passes length along with the mapped key. A fallback mapping such as btInt with length 16
    /// therefore reaches CreateBaseEntryType as btFloat64_key with length 16.
    /// </summary>
    internal static unsafe ulong CreateBasicTypeId(VCLIFactoryWrapper* self, global::BasicType basicType, ulong length, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        BasicTypes managedBasicType = GetManagedBasicType(basicType, length);
        return GetFactoryFromHandle((af*)*(long*)self).CreateBaseEntryType(managedBasicType, length, objIdParentScope);
    }

    /// <summary>
    /// Takes a key that is already mapped and skips GetManagedBasicType.
    /// </summary>
    internal static unsafe ulong GetBaseTypeId(VCLIFactoryWrapper* self, BasicTypes bt, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        return GetFactoryFromHandle((af*)*(long*)self).GetBaseEntryType(bt, objIdParentScope);
    }
    /// <summary>
    /// The parameters come as length then key, but CreateBaseEntryType receives the key first and
    /// the length second.
    /// </summary>
    internal static unsafe ulong CreateBaseTypeId(VCLIFactoryWrapper* self, ulong length, BasicTypes basicType, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        return GetFactoryFromHandle((af*)*(long*)self).CreateBaseEntryType(basicType, length, objIdParentScope);
    }

    /// <summary>
    /// The second id names an enclosing class. GetStructTypeId also routes through this method.
    /// </summary>
    internal static unsafe ulong GetClassTypeId(VCLIFactoryWrapper* self, ATL.ac* className, ulong objIdOfParentClass)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string className2 = new string(ReadAtlCharBuffer((ATL.bm*)className));
        return GetFactoryFromHandle((af*)*(long*)self).GetClassEntryType(className2, objIdOfParentClass);
    }
    /// <summary>
    /// The uint size is widened to ulong for the factory. Unknown types are keyed by size and
    /// parent scope.
    /// </summary>
    internal static unsafe ulong GetUnknownTypeId(VCLIFactoryWrapper* self, uint sizeOfUnknownType, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        return GetFactoryFromHandle((af*)*(long*)self).GetUnknownEntryType((ulong)sizeOfUnknownType, objIdParentScope);
    }
    /// <summary>
    /// Create counterpart of GetUnknownTypeId with the same widening of the size.
    /// </summary>
    internal static unsafe ulong CreateUnknownTypeId(VCLIFactoryWrapper* self, uint sizeOfUnknownType, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        return GetFactoryFromHandle((af*)*(long*)self).CreateUnknownEntryType((ulong)sizeOfUnknownType, objIdParentScope);
    }

    /// <summary>
    /// Structs have no lookup of their own. The call goes to GetClassTypeId with the same
    /// arguments, so a struct and a class with the same name and parent resolve identically.
    /// </summary>
    internal static unsafe ulong GetStructTypeId(VCLIFactoryWrapper* self, ATL.ac* structName, ulong objIdOfParentStruct)
    {
        return GetClassTypeId(self, structName, objIdOfParentStruct);
    }
    /// <summary>
    /// Looks up a union by name under objIdOfParentClass. Union ids are handled apart from class
    /// ids.
    /// </summary>
    internal static unsafe ulong GetUnionTypeId(VCLIFactoryWrapper* self, ATL.ac* unionName, ulong objIdOfParentClass)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string unionName2 = new string(ReadAtlCharBuffer((ATL.bm*)unionName));
        return GetFactoryFromHandle((af*)*(long*)self).GetUnionEntryType(unionName2, objIdOfParentClass);
    }
    /// <summary>
    /// Passes unionSize and the anonymous flag to CreateUnionEntryType unchanged, together with the
    /// converted name.
    /// </summary>
    internal static unsafe ulong CreateUnionTypeId(VCLIFactoryWrapper* self, ATL.ac* unionName, uint unionSize, ulong objIdOfParentClass, [MarshalAs(UnmanagedType.U1)] bool anonymous)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string unionName2 = new string(ReadAtlCharBuffer((ATL.bm*)unionName));
        return GetFactoryFromHandle((af*)*(long*)self).CreateUnionEntryType(unionName2, unionSize, objIdOfParentClass, anonymous);
    }

    /// <summary>
    /// Returns false, not 0, when no factory is attached. Otherwise it returns the factory's
    /// AddBaseClass result for objIdOfBaseClass at byteOffset inside objIdOfClass.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AddBaseClass2(VCLIFactoryWrapper* self, ulong objIdOfClass, ulong objIdOfBaseClass, uint byteOffset)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return false;
        }
        return GetFactoryFromHandle((af*)*(long*)self).AddBaseClass(objIdOfClass, objIdOfBaseClass, byteOffset);
    }

    /// <summary>
    /// addressExtension travels together with addressExtensionIsValid. The pair is forwarded
    /// unchanged, so only the flag tells whether the short carries a value.
    /// </summary>
    internal static unsafe ulong CreateMemberData2(VCLIFactoryWrapper* self, ATL.ac* memberName, ulong objIdOfMemberType, ulong objIdOfParentClass, uint byteOffset, short addressExtension, [MarshalAs(UnmanagedType.U1)] bool addressExtensionIsValid)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string memberName2 = new string(ReadAtlCharBuffer((ATL.bm*)memberName));
        return GetFactoryFromHandle((af*)*(long*)self).CreateMemberData(memberName2, objIdOfMemberType, objIdOfParentClass, byteOffset, addressExtension, addressExtensionIsValid);
    }
    /// <summary>
    /// Static members carry an address with its own validity flag instead of a byte offset. Both
    /// flags and the extension are forwarded unchanged.
    /// </summary>
    internal static unsafe ulong CreateStaticMemberData(VCLIFactoryWrapper* self, ATL.ac* memberName, ulong objIdOfMemberType, ulong objIdOfParentClass, ulong address, [MarshalAs(UnmanagedType.U1)]  bool addressIsValid, short addressExtension, [MarshalAs(UnmanagedType.U1)]  bool addressExtensionIsValid)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string memberName2 = new string(ReadAtlCharBuffer((ATL.bm*)memberName));
        return GetFactoryFromHandle((af*)*(long*)self).CreateMemberStaticData(memberName2, objIdOfMemberType, objIdOfParentClass, address, addressIsValid, addressExtension, addressExtensionIsValid);
    }

    /// <summary>
    /// Union members are created through CreateUnionMemberData rather than CreateMemberData but
    /// take the same offset and extension arguments.
    /// </summary>
    internal static unsafe ulong CreateUnionMemberData2(VCLIFactoryWrapper* self, ATL.ac* memberName, ulong objIdOfMemberType, ulong objIdOfParentUnion, uint byteOffset, short addressExtension, [MarshalAs(UnmanagedType.U1)]  bool addressExtensionIsValid)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string memberName2 = new string(ReadAtlCharBuffer((ATL.bm*)memberName));
        return GetFactoryFromHandle((af*)*(long*)self).CreateUnionMemberData(memberName2, objIdOfMemberType, objIdOfParentUnion, byteOffset, addressExtension, addressExtensionIsValid);
    }
    /// <summary>
    /// The bit position arrives as byteOffset plus bitOffset and bitSize. All three go to
    /// CreateBitfieldInUdt exactly as given.
    /// </summary>
    internal static unsafe ulong CreateBitfieldMember(VCLIFactoryWrapper* self, ATL.ac* memberName, ulong objIdOfBitfieldType, ulong ObjectIdOfParentUdt, uint byteOffset, uint bitOffset, uint bitSize, short addressExtension, [MarshalAs(UnmanagedType.U1)] bool addressExtensionIsValid)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string memberName2 = new string(ReadAtlCharBuffer((ATL.bm*)memberName));
        return GetFactoryFromHandle((af*)*(long*)self).CreateBitfieldInUdt(memberName2, objIdOfBitfieldType, ObjectIdOfParentUdt, byteOffset, bitOffset, bitSize, addressExtension, addressExtensionIsValid);
    }
    /// <summary>
    /// Forwards the referenced type id, the pointer size and the scope to CreatePointerEntryType
    /// without checking any of them.
    /// </summary>
    internal static unsafe ulong CreatePointerTypeId(VCLIFactoryWrapper* self, ulong objIdOfReferencedType, ulong ptrSize, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        return GetFactoryFromHandle((af*)*(long*)self).CreatePointerEntryType(objIdOfReferencedType, ptrSize, objIdParentScope);
    }
    /// <summary>
    /// Enum tables are looked up by name under a scope parent id.
    /// </summary>
    internal static unsafe ulong GetEnumTableId(VCLIFactoryWrapper* self, ATL.ac* tableName, ulong objIdOfScopeParent)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string tableName2 = new string(ReadAtlCharBuffer((ATL.bm*)tableName));
        return GetFactoryFromHandle((af*)*(long*)self).GetEnumTable(tableName2, objIdOfScopeParent);
    }
    /// <summary>
    /// objIdOfUnderlyingType and the anonymous flag go to CreateEnumTable together with the
    /// converted name and the scope id.
    /// </summary>
    internal static unsafe ulong CreateEnumTableId(VCLIFactoryWrapper* self, ATL.ac* tableName, ulong objIdOfUnderlyingType, ulong objIdOfScopeParent, [MarshalAs(UnmanagedType.U1)] bool anonymous)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string tableName2 = new string(ReadAtlCharBuffer((ATL.bm*)tableName));
        return GetFactoryFromHandle((af*)*(long*)self).CreateEnumTable(tableName2, objIdOfUnderlyingType, objIdOfScopeParent, anonymous);
    }

    /// <summary>
    /// Adds one integer value and its text to an enum table. Returns false when no factory is
    /// attached; otherwise it returns the factory's result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AddEnumDescription(VCLIFactoryWrapper* self, ulong objIdOfEnumTable, int enumValue, ATL.ac* enumText)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return false;
        }
        string enumText2 = new string(ReadAtlCharBuffer((ATL.bm*)enumText));
        return GetFactoryFromHandle((af*)*(long*)self).AddEnumDescriptionToEnumTable(objIdOfEnumTable, enumValue, enumText2);
    }
    /// <summary>
    /// Looks up global data by name within objIdOfScopeParent.
    /// </summary>
    internal static unsafe ulong GetGlobalDataId(VCLIFactoryWrapper* self, ATL.ac* symName, ulong objIdOfScopeParent)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string name = new string(ReadAtlCharBuffer((ATL.bm*)symName));
        return GetFactoryFromHandle((af*)*(long*)self).GetGlobalData(name, objIdOfScopeParent);
    }
    /// <summary>
    /// Uses the one-argument GetGlobalData overload, so the lookup uses the name alone and no scope
    /// id.
    /// </summary>
    internal static unsafe ulong GetGlobalDataIdByName(VCLIFactoryWrapper* self, ATL.ac* symName)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0UL;
        }
        string text = new string(ReadAtlCharBuffer((ATL.bm*)symName));
        return GetFactoryFromHandle((af*)*(long*)self).GetGlobalData(text);
    }
    /// <summary>
    /// Looks up global data by address only. No string conversion is needed.
    /// </summary>
    internal static unsafe ulong GetGlobalDataIdByAddress(VCLIFactoryWrapper* self, ulong address)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        return GetFactoryFromHandle((af*)*(long*)self).GetGlobalDataByAddress(address);
    }
    /// <summary>
    /// The argument order changes on the way through: CreateGlobalData receives address before
    /// objIdOfScopeParent, unlike the order in this method's signature.
    /// </summary>
    internal static unsafe ulong CreateGlobalDataId(VCLIFactoryWrapper* self, ATL.ac* symName, ulong objIdOfSymType, ulong objIdOfScopeParent, ulong address, [MarshalAs(UnmanagedType.U1)] bool addressIsValid, short addressExtension, [MarshalAs(UnmanagedType.U1)] bool addressExtensionIsValid)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string symName2 = new string(ReadAtlCharBuffer((ATL.bm*)symName));
        return GetFactoryFromHandle((af*)*(long*)self).CreateGlobalData(symName2, objIdOfSymType, address, objIdOfScopeParent, addressIsValid, addressExtension, addressExtensionIsValid);
    }
    /// <summary>
    /// functionType is an id and is passed on as given, next to the converted name and the parent
    /// scope.
    /// </summary>
    internal static unsafe ulong GetFunctionId(VCLIFactoryWrapper* self, ATL.ac* name, ulong functionType, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string functionName = new string(ReadAtlCharBuffer((ATL.bm*)name));
        return GetFactoryFromHandle((af*)*(long*)self).GetFunction(functionName, functionType, objIdParentScope);
    }
    /// <summary>
    /// Only whether a parent scope exists reaches the factory, not its value: objIdParentScope 0
    /// becomes false, and 42 becomes true.
    /// </summary>
    internal static unsafe ulong CreateFunctionId(VCLIFactoryWrapper* self, ATL.ac* name, ulong objIdFunctionType, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        byte b2;
        // b2 is 1 for any nonzero parent id, and b3 != 0 turns it back into the bool that
        // CreateFunction takes.
        if (objIdParentScope == 0)
        {
            b2 = 0;
        }
        else
        {
            b2 = 1;
        }
        byte b3 = b2;
        string functionName = new string(ReadAtlCharBuffer((ATL.bm*)name));
        return GetFactoryFromHandle((af*)*(long*)self).CreateFunction(functionName, objIdFunctionType, b3 != 0);
    }
    /// <summary>
    /// Uses the five-argument CreateFunction overload with both the parent scope id and the compile
    /// unit id, and passes false as the final flag.
    /// </summary>
    internal static unsafe ulong CreateFunctionInCompileUnit(VCLIFactoryWrapper* self, ATL.ac* name, ulong objIdFunctionType, ulong objIdParentScope, ulong objIdCompileUnit)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0UL;
        }
        string text = new string(ReadAtlCharBuffer((ATL.bm*)name));
        return GetFactoryFromHandle((af*)*(long*)self).CreateFunction(text, objIdFunctionType, objIdParentScope, objIdCompileUnit, false);
    }
    /// <summary>
    /// Typedefs are looked up by alias name under a parent scope.
    /// </summary>
    internal static unsafe ulong GetTypedefId(VCLIFactoryWrapper* self, ATL.ac* aliasName, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string aliasName2 = new string(ReadAtlCharBuffer((ATL.bm*)aliasName));
        return GetFactoryFromHandle((af*)*(long*)self).GetTypedefEntryType(aliasName2, objIdParentScope);
    }
    /// <summary>
    /// Create passes the referenced type id between the alias name and the scope.
    /// </summary>
    internal static unsafe ulong CreateTypedefId(VCLIFactoryWrapper* self, ATL.ac* aliasName, ulong objIdReferencedType, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string aliasName2 = new string(ReadAtlCharBuffer((ATL.bm*)aliasName));
        return GetFactoryFromHandle((af*)*(long*)self).CreateTypedefEntryType(aliasName2, objIdReferencedType, objIdParentScope);
    }
    /// <summary>
    /// bitOffset is a signed int and bitSize is unsigned. Both are forwarded unchanged to the
    /// old-bitfield lookup.
    /// </summary>
    internal static unsafe ulong GetOldBitfieldTypeId(VCLIFactoryWrapper* self, ulong objIdOfBaseType, int bitOffset, uint bitSize, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        return GetFactoryFromHandle((af*)*(long*)self).GetOldBitfieldEntryType(objIdOfBaseType, bitOffset, bitSize, objIdParentScope);
    }
    internal static unsafe ulong CreateOldBitfieldTypeId(VCLIFactoryWrapper* self, ulong objIdOfBaseType, int bitOffset, uint bitSize, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        return GetFactoryFromHandle((af*)*(long*)self).CreateOldBitfieldEntryType(objIdOfBaseType, bitOffset, bitSize, objIdParentScope);
    }
    /// <summary>
    /// Section types are keyed only by their size and parent scope.
    /// </summary>
    internal static unsafe ulong GetSectionTypeId(VCLIFactoryWrapper* self, uint size, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        return GetFactoryFromHandle((af*)*(long*)self).GetSectionEntryType(size, objIdParentScope);
    }
    internal static unsafe ulong CreateSectionTypeId(VCLIFactoryWrapper* self, uint size, ulong objIdParentScope)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        return GetFactoryFromHandle((af*)*(long*)self).CreateSectionEntryType(size, objIdParentScope);
    }
    /// <summary>
    /// Segments are looked up by name alone. CreateSegmentId additionally passes the address and
    /// size.
    /// </summary>
    internal static unsafe ulong GetSegmentId(VCLIFactoryWrapper* self, ATL.ac* segmentName)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string segmentName2 = new string(ReadAtlCharBuffer((ATL.bm*)segmentName));
        return GetFactoryFromHandle((af*)*(long*)self).GetSegment(segmentName2);
    }
    internal static unsafe ulong CreateSegmentId(VCLIFactoryWrapper* self, ATL.ac* segmentName, ulong address, ulong size)
    {
        ulong num = (ulong)(*(long*)self);
        if (num == 0 || GetFactoryIfValid((af*)num) == null)
        {
            return 0uL;
        }
        string segmentName2 = new string(ReadAtlCharBuffer((ATL.bm*)segmentName));
        return GetFactoryFromHandle((af*)*(long*)self).CreateSegment(segmentName2, address, size);
    }
    /// <summary>
    /// Reads the first 8 bytes at self as a GCHandle value and casts its target. A null target
    /// yields null, and a target of another type makes the cast throw InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Vector.MCD.LinkMap.DataModel.Factory.FactoryForCliClient GetFactoryFromHandle(af* self)
    {
        GCHandle hw = (GCHandle)new IntPtr(*(long*)self);
        return (Vector.MCD.LinkMap.DataModel.Factory.FactoryForCliClient)hw.Target;
    }

    /// <summary>
    /// Performs exactly the lookup of GetFactoryFromHandle. The wrappers use it as their guard, so
    /// passing the guard here means only that the handle target is not null.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Vector.MCD.LinkMap.DataModel.Factory.FactoryForCliClient GetFactoryIfValid(af* self)
    {
        GCHandle hw = (GCHandle)new IntPtr(*(long*)self);
        return (Vector.MCD.LinkMap.DataModel.Factory.FactoryForCliClient)hw.Target;
    }
    /// <summary>
    /// Replaces the target of the existing handle. The handle value stored at self stays the same,
    /// so every copy of the pointer sees the new target.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe af* SetFactoryHandle(af* self, Vector.MCD.LinkMap.DataModel.Factory.FactoryForCliClient t)
    {
        GCHandle hw = (GCHandle)new IntPtr(*(long*)self);
        hw.Target = t;
        return self;
    }
    /// <summary>
    /// Allocates a normal GCHandle with no target and stores its 64-bit value in the first 8 bytes
    /// of self. A normal handle keeps whatever target is set later reachable until the handle is
    /// freed.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe af* AllocFactoryHandle(af* self)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
        long num = (long)ptr.ToPointer();
        long num2 = (long)num;
        *(long*)self = num2;
        return self;
    }

    /// <summary>
    /// Reads the base pointer from self and adds _Pos * 4 without any bounds check. For example,
    /// _Pos 3 with base 0x1000 gives 0x100C.
    /// </summary>
    internal static unsafe uint* GetUintElementPointer(std.ae* self, ulong _Pos)
    {
        return (uint*)((long)(_Pos * 4uL) + *(long*)self);
    }
    /// <summary>
    /// Forwards to bms. The ulong counterpart below forwards to bmt.
    /// </summary>
    internal static unsafe void ClearUintVector(std.ae* self)
    {
        bms(self);
    }
    internal static unsafe void ClearUlongVector(std.ad* self)
    {
        bmt(self);
    }
    /// <summary>
    /// Passes the pointer, the element count and the constants 4 and 4 to bko. The self argument is
    /// not read.
    /// </summary>
    internal static unsafe void DeallocateUintBuffer(std.ak* self, uint* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 4uL, 4uL);
    }
    /// <summary>
    /// Same as the uint version, but with the constants 8 and 8.
    /// </summary>
    internal static unsafe void DeallocateUlongBuffer(std.ah* self, ulong* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 8uL, 8uL);
    }
    /// <summary>
    /// Managed entry point that only forwards to the native ResetNativeState.
    /// </summary>
    internal static void ResetUnmanagedState()
    {
        ResetNativeState();
    }
    internal static unsafe void NoOpAllocator(std.aj* self)
    {
    }
    internal static unsafe void NoOpBufferType(std.ai._Bxty* self)
    {
    }
    /// <summary>
    /// Returns the constant 2^63 − 1 and never reads self.
    /// </summary>
    internal static unsafe ulong GetMaxStringSize(NativeBlock32Bytes074* self)
    {
        return 9223372036854775807uL;
    }

    internal static unsafe string GetDNetString(ATL.ac* cStr)
    {
        return new string(ReadAtlCharBuffer((ATL.bm*)cStr));
    }

    /// <summary>
    /// Reads the block pointer stored in the first 8 bytes of self and passes it to
    /// FreeNativeBlock.
    /// </summary>
    internal static unsafe void FreeChunk(msclr.interop.details.ch* self)
    {
        FreeNativeBlock((void*)*(long*)self);
    }
    internal static void NoOp()
    {
    }
    /// <summary>
    /// Initialises the string object in place through bnd and returns self so that the call can be
    /// chained.
    /// </summary>
    internal static unsafe VString* InitString(VString* self)
    {
        bnd((NativeBlock32Bytes074*)self);
        return self;
    }
    /// <summary>
    /// Assigns rhs into self through bnw and returns bnw's result.
    /// </summary>
    internal static unsafe NativeBlock32Bytes074* AssignString(VString* self, VString* rhs)
    {
        return bnw((NativeBlock32Bytes074*)self, (NativeBlock32Bytes074*)rhs);
    }
    /// <summary>
    /// Searches from position 0 and treats ulong.MaxValue as "not found". Returns 1 when the byte
    /// occurs and 0 otherwise; for example, searching 'x' in "abc" gives 0.
    /// </summary>
    internal static unsafe int ContainsChar(VString* self, byte pat)
    {
        int result;
        if (bnu((NativeBlock32Bytes074*)self, (sbyte)pat, 0uL) != ulong.MaxValue)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Stores len in the upper 24 bits of the packed 32-bit word and keeps the low byte, which
    /// GetDatatypeBitSize and GetDatatypeByteSize decode.
    /// </summary>
    internal static unsafe void SetDatatypeLength(Vector.MCD.LinkMapReader.VDatatype* self, uint len)
    {
        uint num;
        // Any value that needs more than 24 bits saturates to 16777215 (0xFFFFFF). For example,
        // len 0x01000002 is stored as 0xFFFFFF, while len 300 is stored unchanged.
        if ((len & 4278190080u) == 0u)
        {
            num = len;
        }
        else
        {
            num = 16777215u;
        }
        // The AND keeps only the low byte and the OR places len above it. With low byte 0x03 and
        // len 5, the word becomes 0x00000503.
        len = num;
        *(int*)self &= 255;
        *(int*)self |= (int)(len << 8);
    }
    /// <summary>
    /// Decodes the packed word. If bit 7 is set, the low 6 bits hold the bit count minus 1.
    /// Otherwise the low byte selects a fixed size or, for value 3, the stored byte length times 8.
    /// </summary>
    internal static unsafe int GetDatatypeBitSize(Vector.MCD.LinkMapReader.VDatatype* self)
    {
        uint num;
        uint num2 = (uint)(*(int*)self);
        // Example: low byte 0x87 has bit 7 set and low 6 bits equal to 7, giving 8 bits. 0xBF
        // gives 64, the largest count this form can express.
        if ((num2 & 128u) != 0u)
        {
            return (int)(num2 & 63u) + 1;
        }
        num = (num2 & 255u);
        // Low byte 0 gives 1, 1 gives 32, 2 gives 64, 3 gives length × 8 (word 0x00000A03 gives
        // 80), 4 gives 16, and any other value falls through to 32.
        switch (num)
        {
            case 0u:
                return 1;
            case 1u:
                return 32;
            case 2u:
                return 64;
            case 3u:
                return (int)(num2 >> 8) * 8;
        }
        int result;
        if (num == 4u)
        {
            result = 16;
        }
        else
        {
            result = 32;
        }
        return result;
    }
    /// <summary>
    /// Byte-size counterpart of GetDatatypeBitSize, with the same branches on bit 7 and on the low
    /// byte.
    /// </summary>
    internal static unsafe int GetDatatypeByteSize(Vector.MCD.LinkMapReader.VDatatype* self)
    {
        uint num;
        uint num2 = (uint)(*(int*)self);
        if ((num2 & 128u) != 0u)
        {
            // Rounds the bit count up to whole bytes: (low6 + 8) >> 3 equals ceil((low6 + 1) / 8).
            // So 0x87 (8 bits) gives 1 and 0x88 (9 bits) gives 2.
            return (int)(num2 & 63u) + 8 >> 3;
        }
        num = (num2 & 255u);
        switch (num)
        {
            case 0u:
                return 1;
            case 1u:
                return 4;
            case 2u:
                return 8;
            case 3u:
                // Low byte 3 returns the stored length directly, which matches the × 8 in the
                // bit-size decoder.
                return (int)(num2 >> 8);
        }
        // Low byte 4 gives 2 bytes and any unmatched value gives 4, mirroring 16 and 32 bits.
        int result;
        if (num == 4u)
        {
            result = 2;
        }
        else
        {
            result = 4;
        }
        return result;
    }
    /// <summary>
    /// Writes size − 1 into the low 6 bits only when size is positive and the word either has bit 7
    /// set or has a low byte of 0. Other words are left unchanged.
    /// </summary>
    internal static unsafe void SetDatatypeSize(Vector.MCD.LinkMapReader.VDatatype* self, int size)
    {
        if (size > 0)
        {
            uint num = (uint)(*(int*)self);
            // Bits 6 and 7 and the upper 24 bits are kept, so size 5 on low byte 0x80 gives 0x84.
            // A size − 1 above 63 also sets bits 6 and 7 through the OR.
            if ((num & 128u) != 0u || (num & 255u) == 0u)
            {
                *(int*)self = ((int)(ushort)num & -64 | (ushort)(size - 1)) & 255 | (int)(num & 4294967040u);
            }
        }
    }
    /// <summary>
    /// The bridge's first 8 bytes are a GCHandle to the managed DWARF reader. Each progress call
    /// resolves that handle again through GetDwarfReader.
    /// </summary>
    internal static unsafe void SetDwarfProgressValue(VDWARFReaderWrapperBridge* self, int progress)
    {
        GetDwarfReader((cj*)self).SetProgressValue(progress);
    }
    /// <summary>
    /// Forwards the progress range bounds to the reader in the order given.
    /// </summary>
    internal static unsafe void SetDwarfProgressInterval(VDWARFReaderWrapperBridge* self, int progMin, int progMax)
    {
        GetDwarfReader((cj*)self).SetProgressInterval(progMin, progMax);
    }
    /// <summary>
    /// Passes the raw native text pointer to the reader without converting it.
    /// </summary>
    internal static unsafe void SetDwarfProgressText(VDWARFReaderWrapperBridge* self, sbyte* progressText)
    {
        GetDwarfReader((cj*)self).SetProgressText(progressText);
    }

    /// <summary>
    /// Returns the reader's IsReadAllTypes answer, marshalled back to native code as a one-byte
    /// bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsReadAllTypes2(VDWARFReaderWrapperBridge* self)
    {
        return GetDwarfReader((cj*)self).IsReadAllTypes();
    }

    /// <summary>
    /// Copies the native text into a managed string and logs it at error level under the fixed
    /// data-model logger name. The text is used as the format string, with an empty argument array.
    /// </summary>
    internal static unsafe void log4NetManagedProxy(sbyte* s)
    {
        object[] array = new object[0];

        log4net.LogManager.GetLogger("Vector.MCD.LinkMap.DataModel").ErrorFormat(new string(s), array);
    }

    /// <summary>
    /// Single-level lookup: the first 8 bytes of self are the GCHandle itself, with no intermediate
    /// block as in the factory chain.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Vector.MCD.LinkMap.Reader.DWARF.VDWARFReader GetDwarfReader(cj* self)
    {
        GCHandle hw = (GCHandle)new IntPtr(*(long*)self);
        return (Vector.MCD.LinkMap.Reader.DWARF.VDWARFReader)hw.Target;
    }

    /// <summary>
    /// Copying allocates a second GCHandle to the same reader instead of sharing the source handle.
    /// Source and copy therefore each need their own FreeDwarfReaderHandle.
    /// </summary>
    [SpecialName]
    internal static unsafe cj* CopyDwarfBridgeHandle(cj* self, cj* source)
    {
        GCHandle hw = (GCHandle)new IntPtr(*(long*)source);
        *(long*)self = (long)(IntPtr)GCHandle.Alloc(hw.Target);
        return self;
    }
    /// <summary>
    /// Returns xw unchanged.
    /// </summary>
    internal static uint GetNativeStartupValue()
    {
        return xw;
    }
    /// <summary>
    /// True only when the two stored pointers differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualIterator(NativeBlock8Bytes016* self, NativeBlock8Bytes016* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }
    /// <summary>
    /// Returns the address 32 bytes past the node pointer stored in self, without a null check.
    /// </summary>
    internal static unsafe NativeBlock16Bytes120* GetIteratorNodePointer(NativeBlock8Bytes024* self)
    {
        return (NativeBlock16Bytes120*)(*(long*)self + 32);
    }
    /// <summary>
    /// Copies the 8-byte position from self into result and returns result.
    /// </summary>
    internal static unsafe NativeBlock8Bytes024* CopyIterator(std.dp* self, NativeBlock8Bytes024* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualNodeIterator(std.dq* self, std.dq* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }
    internal static unsafe NativeBlock16Bytes120* GetNodePointer(std.dq* self)
    {
        return (NativeBlock16Bytes120*)(*(long*)self + 16);
    }
    /// <summary>
    /// Forwards to bpz, which fills result, then returns result for chaining.
    /// </summary>
    internal static unsafe std.dq* InsertNodeAt(std.dr* self, std.dq* result, uint* _Keyval)
    {
        bpz(self, result, _Keyval);
        return result;
    }
    /// <summary>
    /// True only when the two stored pointers differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualTreeIterator(NativeBlock8Bytes068* self, NativeBlock8Bytes068* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }
    internal static unsafe uint* GetUintIteratorPointer(NativeBlock8Bytes073* self)
    {
        return (uint*)*(long*)self;
    }
    /// <summary>
    /// True only when the two stored pointers differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualDebugIterator(NativeBlock8Bytes067* self, NativeBlock8Bytes067* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }
    internal static unsafe VDebugInfoNode** GetDebugNodePointer(NativeBlock8Bytes072* self)
    {
        return (VDebugInfoNode**)*(long*)self;
    }
    /// <summary>
    /// Element stride is 8 bytes here, so _Pos 2 gives base + 16.
    /// </summary>
    internal static unsafe VDebugInfoNode** GetDebugNodeElement(NativeBlock24E* self, ulong _Pos)
    {
        return (VDebugInfoNode**)((long)(_Pos * 8uL) + *(long*)self);
    }
    internal static unsafe NativeBlock8Bytes072* CopyDebugNodeIterator(NativeBlock24E* self, NativeBlock8Bytes072* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    /// <summary>
    /// Forwards the element pointer to bpm; the element is not read here.
    /// </summary>
    internal static unsafe void PushDebugNode(NativeBlock24E* self, VDebugInfoNode** _Val)
    {
        bpm(self, _Val);
    }
    internal static unsafe void ClearDebugNodes(NativeBlock24E* self)
    {
        bqb(self);
    }
    internal static unsafe NativeBlock8Bytes073* CopyUintIterator(std.ae* self, NativeBlock8Bytes073* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    internal static unsafe void PushUint(std.ae* self, uint* _Val)
    {
        bps(self, _Val);
    }
    /// <summary>
    /// ulong counterpart of PushUint, forwarding to bpv.
    /// </summary>
    internal static unsafe void PushUlong(std.ad* self, ulong* _Val)
    {
        bpv(self, _Val);
    }
    /// <summary>
    /// Calls bql with 0 as the position argument.
    /// </summary>
    internal static unsafe void ClearStringBuffer(NativeBlock32Bytes074* self)
    {
        bql(self, 0uL);
    }
    internal static unsafe NativeBlock32Bytes074* AssignStringBuffer(NativeBlock32Bytes074* self, NativeBlock32Bytes074* _Right)
    {
        return bpx(self, _Right);
    }
    /// <summary>
    /// Passes count with the constants 8 and 8, the stride used by GetDebugNodeElement.
    /// </summary>
    internal static unsafe void DeallocateDebugNodeBuffer(std.el* self, VDebugInfoNode** _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 8uL, 8uL);
    }
    /// <summary>
    /// Stores only _Pnode. The _Plist argument is not used.
    /// </summary>
    internal static unsafe NativeBlock8Bytes040* InitTreeIterator(NativeBlock8Bytes040* self, NativeBlock48Bytes032* _Pnode, NativeBlock16Bytes047* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe std.da* InitNodeIterator(std.da* self, std.eq* _Pnode, std.er* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    /// <summary>
    /// Identity function; it returns _Ptr unchanged.
    /// </summary>
    internal static unsafe VDebugInfoNode** GetDebugNodeAddress(VDebugInfoNode** _Ptr)
    {
        return _Ptr;
    }
    /// <summary>
    /// Empty body; the element storage is not touched here.
    /// </summary>
    internal static unsafe void DeallocateDebugNode(std.el* __unnamed000, VDebugInfoNode** _Ptr)
    {
    }
    internal static unsafe uint* GetUintAddress(uint* _Ptr)
    {
        return _Ptr;
    }
    internal static unsafe void DeallocateUint(std.ak* __unnamed000, uint* _Ptr)
    {
    }
    internal static unsafe ulong* GetUlongAddress(ulong* _Ptr)
    {
        return _Ptr;
    }
    internal static unsafe void DeallocateUlong(std.ah* __unnamed000, ulong* _Ptr)
    {
    }
    /// <summary>
    /// Reinterprets the VElfFile pointer itself as a char pointer, so the object's first bytes are
    /// read as text. GetElfNameChars instead dereferences its object.
    /// </summary>
    internal static unsafe sbyte* GetElfFileChars(VElfFile* self)
    {
        return (sbyte*)self;
    }
    /// <summary>
    /// True only when the two stored pointers differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualGrIterator(NativeBlock8Bytes013* self, NativeBlock8Bytes013* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }
    /// <summary>
    /// Calls bur on self viewed as a different block type and returns self.
    /// </summary>
    internal static unsafe NativeBlock8Bytes021* ClearHxList(NativeBlock8Bytes021* self)
    {
        bur((NativeBlock8Bytes037*)self);
        return self;
    }
    /// <summary>
    /// Offset 32 from the stored node pointer, like GetIteratorNodePointer.
    /// </summary>
    internal static unsafe NativeBlock56Bytes115* GetHxHeadNode(NativeBlock8Bytes021* self)
    {
        return (NativeBlock56Bytes115*)(*(long*)self + 32);
    }
    internal static unsafe NativeBlock8Bytes021* CopyHxIterator(std.hz* self, NativeBlock8Bytes021* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    internal static unsafe void ClearIaList(NativeBlock24H* self)
    {
        btv(self);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualHhIterator(std.hh* self, std.hh* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }
    /// <summary>
    /// This head-node getter uses an offset of 16, not 32.
    /// </summary>
    internal static unsafe NativeBlock32Bytes092* GetHfHeadNode(std.hf* self)
    {
        return (NativeBlock32Bytes092*)(*(long*)self + 16);
    }
    /// <summary>
    /// Identical to GetIntElementPointerAlt: the base is read from self and _Pos * 4 is added.
    /// </summary>
    internal static unsafe int* GetIntElementPointer(NativeBlock24F* self, ulong _Pos)
    {
        return (int*)((long)(_Pos * 4uL) + *(long*)self);
    }
    internal static unsafe int* GetIntElementPointerAlt(NativeBlock24F* self, ulong _Pos)
    {
        return (int*)((long)(_Pos * 4uL) + *(long*)self);
    }

    internal static unsafe void ClearIntVector(NativeBlock24F* self)
    {
        btx(self);
    }

    internal static unsafe void ClearIdList(NativeBlock24G* self)
    {
        bty(self);
    }

    /// <summary>
    /// Unlike several neighbouring helpers, this one is a true equality test of the stored
    /// pointers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualHcIterator(std.hc* self, std.hc* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    /// <summary>
    /// Forwards to btz, which fills result, then returns result.
    /// </summary>
    internal static unsafe std.ha* InsertDebugNodeEntry(std.hs* self, std.ha* result, VDebugInfoNode** _Keyval)
    {
        btz(self, result, _Keyval);
        return result;
    }

    internal static unsafe void ClearIgList(NativeBlock24I* self)
    {
        bub(self);
    }

    /// <summary>
    /// Equality test of the stored pointers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualHiIterator(std.hi* self, std.hi* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    /// <summary>
    /// Offset 16 from the stored node pointer.
    /// </summary>
    internal static unsafe NativeBlock40Bytes112* GetHgHeadNode(std.hg* self)
    {
        return (NativeBlock40Bytes112*)(*(long*)self + 16);
    }

    internal static unsafe std.hg* InsertHgEntry(std.hq* self, std.hg* result, NativeBlock32Bytes074* _Keyval)
    {
        buc(self, result, _Keyval);
        return result;
    }

    /// <summary>
    /// True only when the two stored pointers differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualIjIterator(NativeBlock8Bytes066* self, NativeBlock8Bytes066* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }

    internal static unsafe VDataTypeNameEntryStruct* GetIkNodePointer(NativeBlock8Bytes071* self)
    {
        return (VDataTypeNameEntryStruct*)*(long*)self;
    }

    internal static unsafe void ClearIlList(NativeBlock24K* self)
    {
        bue(self);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualGxIterator(std.gx* self, std.gx* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }
    /// <summary>
    /// Same computation as GetGwHeadNodeAlt.
    /// </summary>
    internal static unsafe NativeBlock56Bytes114* GetGwHeadNode(std.gw* self)
    {
        return (NativeBlock56Bytes114*)(*(long*)self + 16);
    }
    internal static unsafe NativeBlock56Bytes114* GetGwHeadNodeAlt(std.gw* self)
    {
        return (NativeBlock56Bytes114*)(*(long*)self + 16);
    }
    internal static unsafe std.gw* InsertGwEntry(std.ho* self, std.gw* result, NativeBlock32Bytes074* _Keyval)
    {
        bui(self, result, _Keyval);
        return result;
    }
    internal static unsafe NativeBlock8Bytes071* CopyIpIterator(NativeBlock24D* self, NativeBlock8Bytes071* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    /// <summary>
    /// Forwards to bte with the entry pointer.
    /// </summary>
    internal static unsafe void PushDataTypeNameEntry(NativeBlock24D* self, VDataTypeNameEntryStruct* _Val)
    {
        bte(self, _Val);
    }
    internal static unsafe NativeBlock8Bytes024* ClearDmTree(NativeBlock8Bytes024* self)
    {
        bvt((NativeBlock8Bytes040*)self);
        return self;
    }
    /// <summary>
    /// Same as GetDebugNodeElement: base plus _Pos * 8.
    /// </summary>
    internal static unsafe VDebugInfoNode** GetDebugNodeElementAlt(NativeBlock24E* self, ulong _Pos)
    {
        return (VDebugInfoNode**)((long)(_Pos * 8uL) + *(long*)self);
    }
    internal static unsafe uint* GetUintElementPointerAlt(std.ae* self, ulong _Pos)
    {
        return (uint*)((long)(_Pos * 4uL) + *(long*)self);
    }
    /// <summary>
    /// Single-node form: the pointer comes from the first 8 bytes of self, and the count is fixed
    /// at 1 with the constants 48 and 8.
    /// </summary>
    internal static unsafe void DeallocateIqBuffer(std.iq* self)
    {
        bko((void*)*(long*)self, 1uL, 48uL, 8uL);
    }
    internal static unsafe void DeallocateIrBuffer(std.ir* self)
    {
        bko((void*)*(long*)self, 1uL, 32uL, 8uL);
    }
    internal static unsafe void DeallocateItBuffer(std.it* self)
    {
        bko((void*)*(long*)self, 1uL, 56uL, 8uL);
    }
    internal static unsafe void DeallocateIuBuffer(std.iu* self)
    {
        bko((void*)*(long*)self, 1uL, 72uL, 8uL);
    }
    internal static unsafe void DeallocateIxBuffer(NativeBlock16Bytes005* self)
    {
        bko((void*)*(long*)self, 1uL, 88uL, 8uL);
    }
    /// <summary>
    /// Constant 2^61 − 1, the same value the other Get…MaxSize helpers return. self is not read.
    /// </summary>
    internal static unsafe ulong GetIlMaxSize(NativeBlock24K* self)
    {
        return 2305843009213693951uL;
    }
    /// <summary>
    /// Uses 120 as the per-element constant for data type name entries.
    /// </summary>
    internal static unsafe void DeallocateDataTypeNameBuffer(std.ji* self, VDataTypeNameEntryStruct* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 120uL, 8uL);
    }
    internal static unsafe void DeallocateEgBuffer(NativeBlock16Bytes008* self)
    {
        bko((void*)*(long*)self, 1uL, 48uL, 8uL);
    }
    /// <summary>
    /// Pure pointer cast; no data is read or written.
    /// </summary>
    internal static unsafe std.jn* CastToJn(NativeBlock24Bytes057* self)
    {
        return (std.jn*)self;
    }
    internal static unsafe void DeallocateJnBuffer(std.jn* self, std.hd* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 8uL, 8uL);
    }
    internal static unsafe std.jq* CastToJq(NativeBlock24Bytes055* self)
    {
        return (std.jq*)self;
    }
    /// <summary>
    /// Empty body; no element in the range is touched.
    /// </summary>
    internal static unsafe void ClearIntRange(NativeBlock24F* self, int* _First, int* _Last)
    {
    }
    internal static unsafe void DeallocateIntBuffer(std.jq* self, int* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 4uL, 4uL);
    }
    internal static unsafe std.js* CastToJs(NativeBlock24Bytes056* self)
    {
        return (std.js*)self;
    }
    internal static unsafe void DeallocateJsBuffer(std.js* self, std.gz* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 8uL, 8uL);
    }
    internal static unsafe std.jx* CastToJx(NativeBlock24Bytes058* self)
    {
        return (std.jx*)self;
    }
    internal static unsafe void DeallocateJxBuffer(std.jx* self, std.he* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 8uL, 8uL);
    }
    internal static unsafe std.ka* CastToKa(NativeBlock24Bytes060* self)
    {
        return (std.ka*)self;
    }
    internal static unsafe void DeallocateKaBuffer(std.ka* self, std.gu* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 8uL, 8uL);
    }
    /// <summary>
    /// Stores only _Pnode; _Plist is not used.
    /// </summary>
    internal static unsafe NativeBlock8Bytes037* InitJlTree(NativeBlock8Bytes037* self, NativeBlock88Bytes029* _Pnode, NativeBlock16Bytes045* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe ulong GetIaMaxSize(NativeBlock24H* self)
    {
        return 2305843009213693951uL;
    }
    internal static unsafe std.hb* InitHbTree(std.hb* self, std.jo* _Pnode, std.jp* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe ulong GetIdMaxSize(NativeBlock24G* self)
    {
        return 2305843009213693951uL;
    }
    internal static unsafe std.gs* InitGsTree(std.gs* self, std.ju* _Pnode, std.jv* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe ulong GetIgMaxSize(NativeBlock24I* self)
    {
        return 2305843009213693951uL;
    }
    internal static unsafe std.gt* InitGtTree(std.gt* self, std.jy* _Pnode, std.jz* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    /// <summary>
    /// Forwards to bzj with the container viewed as std.ka. The two tag locals carry no data and
    /// only choose the overload.
    /// </summary>
    internal static unsafe void CopyGuRange(NativeBlock24K* self, std.gu* _First, std.gu* _Last, std.gu* _Dest)
    {
        std._Unused_parameter _Unused_parameter;
        std._General_ptr_iterator_tag __unnamed;
        bzj(_First, _Last, _Dest, (std.ka*)self, (std._General_ptr_iterator_tag)__unnamed, (std._Unused_parameter)_Unused_parameter);
    }
    internal static unsafe std.gv* InitGvTree(std.gv* self, std.kc* _Pnode, std.kd* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    /// <summary>
    /// Uses 88 and 8 as constants, matching the single-node DeallocateIxBuffer.
    /// </summary>
    internal static unsafe void DeallocateIvBuffer(std.ke* self, NativeBlock88Bytes029* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 88uL, 8uL);
    }
    internal static unsafe void CopyHdRange(NativeBlock24H* self, std.hd* _First, std.hd* _Last, std.hd* _Dest)
    {
        std._Unused_parameter _Unused_parameter;
        std._General_ptr_iterator_tag __unnamed;
        bzk(_First, _Last, _Dest, (std.jn*)self, (std._General_ptr_iterator_tag)__unnamed, (std._Unused_parameter)_Unused_parameter);
    }
    internal static unsafe void CopyGzRange(NativeBlock24G* self, std.gz* _First, std.gz* _Last, std.gz* _Dest)
    {
        std._Unused_parameter _Unused_parameter;
        std._General_ptr_iterator_tag __unnamed;
        bzl(_First, _Last, _Dest, (std.js*)self, (std._General_ptr_iterator_tag)__unnamed, (std._Unused_parameter)_Unused_parameter);
    }
    internal static unsafe void CopyHeRange(NativeBlock24I* self, std.he* _First, std.he* _Last, std.he* _Dest)
    {
        std._Unused_parameter _Unused_parameter;
        std._General_ptr_iterator_tag __unnamed;
        bzm(_First, _Last, _Dest, (std.jx*)self, (std._General_ptr_iterator_tag)__unnamed, (std._Unused_parameter)_Unused_parameter);
    }
    /// <summary>
    /// Forwards to byw with a tag value that carries no data, then returns result.
    /// </summary>
    internal static unsafe NativeBlock16Bytes101* InsertKkNode(std.dr* self, NativeBlock16Bytes101* result, NativeBlock16Bytes120* _Val)
    {
        std._Not_a_node_tag _Not_a_node_tag;
        byw(self, result, _Val, (std._Not_a_node_tag)_Not_a_node_tag);
        return result;
    }
    internal static unsafe NativeBlock16Bytes095* InsertKmNode(std.hs* self, NativeBlock16Bytes095* result, NativeBlock16Bytes091* _Val)
    {
        std._Not_a_node_tag _Not_a_node_tag;
        byz(self, result, _Val, (std._Not_a_node_tag)_Not_a_node_tag);
        return result;
    }
    internal static unsafe VDataTypeNameEntryStruct* GetDataTypeNameEntryAddress(VDataTypeNameEntryStruct* _Ptr)
    {
        return _Ptr;
    }
    /// <summary>
    /// Runs DisposeDataTypeNameEntry on the entry in place; the entry's storage is not released
    /// here.
    /// </summary>
    internal static unsafe void DisposeDataTypeNameEntryBuffer(std.ji* __unnamed000, VDataTypeNameEntryStruct* _Ptr)
    {
        DisposeDataTypeNameEntry(_Ptr);
    }
    /// <summary>
    /// Empty body: the elements of this range are not touched here.
    /// </summary>
    internal static unsafe void DestroyHdRange(std.hd* _First, std.hd* _Last, std.jn* _Al)
    {
    }
    internal static unsafe void DestroyGzRange(std.gz* _First, std.gz* _Last, std.js* _Al)
    {
    }
    internal static unsafe void DestroyHeRange(std.he* _First, std.he* _Last, std.jx* _Al)
    {
    }
    internal static unsafe void DestroyGuRange(std.gu* _First, std.gu* _Last, std.ka* _Al)
    {
    }
    internal static unsafe void DeallocateKjBuffer(std.kj* self, NativeBlock48Bytes032* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 48uL, 8uL);
    }
    /// <summary>
    /// Reinterprets the by-value std.gw as std.gx before forwarding to bzs.
    /// </summary>
    internal static unsafe std.gw* InsertGwByValue(std.ho* self, std.gw* result, std.gw _Plist)
    {
        std.gx _Plist_ = *(std.gx*)&_Plist;
        bzs(self, result, _Plist_);
        return result;
    }
    internal static unsafe void ClearHsTag(std.hs* self, std._Not_a_node_tag _Freenode)
    {
    }
    internal static unsafe void ClearDrTag(std.dr* self, std._Not_a_node_tag _Freenode)
    {
    }
    internal static unsafe ulong GetFlMaxSize(NativeBlock24M* self)
    {
        return 2305843009213693951uL;
    }
    internal static unsafe void DeallocateKfBuffer(std.kf* self, std.jo* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 48uL, 8uL);
    }
    internal static unsafe void DeallocateKgBuffer(std.kg* self, std.ju* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 32uL, 8uL);
    }
    internal static unsafe void DeallocateKhBuffer(std.kh* self, std.jy* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 56uL, 8uL);
    }
    internal static unsafe void DeallocateKiBuffer(std.ki* self, std.kc* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 72uL, 8uL);
    }
    internal static unsafe std.kq* CastToKq(NativeBlock24Bytes062* self)
    {
        return (std.kq*)self;
    }
    internal static unsafe void DeallocateKqBuffer(std.kq* self, std.fm* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 8uL, 8uL);
    }
    internal static unsafe void CopyFmRange(NativeBlock24M* self, std.fm* _First, std.fm* _Last, std.fm* _Dest)
    {
        std._Unused_parameter _Unused_parameter;
        std._General_ptr_iterator_tag __unnamed;
        cbv(_First, _Last, _Dest, (std.kq*)self, (std._General_ptr_iterator_tag)__unnamed, (std._Unused_parameter)_Unused_parameter);
    }
    /// <summary>
    /// Reinterprets _Plist as std.dq and lets cbh fill result.
    /// </summary>
    internal static unsafe std.et* InitEtTree(std.dr* self, std.et* result, std.et _Plist)
    {
        std.dq _Plist_ = *(std.dq*)&_Plist;
        cbh(self, result, _Plist_);
        return result;
    }
    internal static unsafe std.ha* InitHaTree(std.hs* self, std.ha* result, std.ha _Plist)
    {
        std.hc _Plist_ = *(std.hc*)&_Plist;
        cbg(self, result, _Plist_);
        return result;
    }
    internal static unsafe void DestroyFmRange(std.fm* _First, std.fm* _Last, std.kq* _Al)
    {
    }
    /// <summary>
    /// Single-node release with count 1 and the constants 88 and 8.
    /// </summary>
    internal static unsafe void DeallocateIvNode(NativeBlock16Bytes005* self, NativeBlock88Bytes029* _Pnode)
    {
        bko((void*)_Pnode, 1uL, 88uL, 8uL);
    }
    internal static unsafe void DeallocateEeNode(NativeBlock16Bytes008* self, NativeBlock48Bytes032* _Pnode)
    {
        bko((void*)_Pnode, 1uL, 48uL, 8uL);
    }
    internal static unsafe void DeallocateNewEeNode(std.dp* self, NativeBlock48Bytes032* _Newnode)
    {
        bko((void*)_Newnode, 1uL, 48uL, 8uL);
    }
    internal static unsafe std.hf* InitHfTree(std.hw* self, std.hf* result, std.hf _Plist)
    {
        std.hh _Plist_ = *(std.hh*)&_Plist;
        cdb(self, result, _Plist_);
        return result;
    }
    internal static unsafe std.hg* InitHgTree(std.hq* self, std.hg* result, std.hg _Plist)
    {
        std.hi _Plist_ = *(std.hi*)&_Plist;
        cdc(self, result, _Plist_);
        return result;
    }
    internal static unsafe void DeallocateKuBuffer(std.ku* self, std.eq* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 32uL, 8uL);
    }
    /// <summary>
    /// Runs InitDataTypeNameEntry on _Ptr inside a guard. If it throws, the empty delete(void*,
    /// void*) runs, nothing is released and the exception propagates.
    /// </summary>
    internal static unsafe void DestroyDataTypeNameEntry(std.ji* __unnamed000, VDataTypeNameEntryStruct* _Ptr)
    {
        VDataTypeNameEntryStruct* ptr = _Ptr;
        bool flag = false;
        try
        {
            InitDataTypeNameEntry(_Ptr);
            flag = true;
        }
        finally
        {
            if (!flag)
            {
                delete(ptr, _Ptr);
            }
        }
    }
    /// <summary>
    /// Two-pointer release with an empty body. The construction guards call it on failure, and it
    /// frees nothing.
    /// </summary>
    internal static unsafe void delete(void* block, void* place)
    {
    }
    /// <summary>
    /// Initialises the underlying string map with the argument 10 and returns self.
    /// </summary>
    internal static unsafe VDWVariableMap* InitVariableMap(VDWVariableMap* self)
    {
        InitStringMap((VMapStringToPtr*)self, 10);
        return self;
    }
    /// <summary>
    /// Starts with a null cache pointer. ReleaseElfFileCachePtr treats 0 as nothing to release.
    /// </summary>
    internal static unsafe VElfFileCachePtr* InitElfFileCachePtr(VElfFileCachePtr* self)
    {
        *(long*)self = 0L;
        return self;
    }
    /// <summary>
    /// Releases the cache through cdp only when the pointer is set, then sets it to 0, so a
    /// repeated call does nothing.
    /// </summary>
    internal static unsafe void ReleaseElfFileCachePtr(VElfFileCachePtr* self)
    {
        ulong num = (ulong)(*(long*)self);
        if (num != 0)
        {
            cdp((VElfFileCache*)num);
            *(long*)self = 0L;
        }
    }
    /// <summary>
    /// Returns the stored cache pointer, possibly null. GetElfFileCacheAlt is identical.
    /// </summary>
    internal static unsafe VElfFileCache* GetElfFileCache(VElfFileCachePtr* self)
    {
        return (VElfFileCache*)*(long*)self;
    }
    internal static unsafe VElfFileCache* GetElfFileCacheAlt(VElfFileCachePtr* self)
    {
        return (VElfFileCache*)*(long*)self;
    }
    /// <summary>
    /// Narrows nOfBytes to int, so the upper bits are lost: 0x1_0000_0005 arrives as 5.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadElfBufferUlong(VElfBuffer* self, ulong offset, ulong nOfBytes)
    {
        return ReadElfBuffer(self, offset, (int)nOfBytes);
    }
    /// <summary>
    /// A uint count above int.MaxValue becomes negative after the cast: 0xFFFFFFFF arrives as −1.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadElfBufferUint(VElfBuffer* self, ulong offset, uint nOfBytes)
    {
        return ReadElfBuffer(self, offset, (int)nOfBytes);
    }
    internal static unsafe void ClearMgList(NativeBlock24L* self)
    {
        cgk(self);
    }
    /// <summary>
    /// Equality test of the stored pointers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualLxIterator(std.lx* self, std.lx* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }
    internal static unsafe NativeBlock16Bytes117* GetLuHeadNode(std.lu* self)
    {
        return (NativeBlock16Bytes117*)(*(long*)self + 16);
    }
    /// <summary>
    /// Forwards to cgl, which fills result from the key, then returns result.
    /// </summary>
    internal static unsafe std.lu* InsertLuEntry(std.me* self, std.lu* result, ulong* _Keyval)
    {
        cgl(self, result, _Keyval);
        return result;
    }
    internal static unsafe void ClearFlList(NativeBlock24M* self)
    {
        cgn(self);
    }
    internal static unsafe void ClearMjList(NativeBlock24J* self)
    {
        cgp(self);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualLwIterator(std.lw* self, std.lw* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }
    internal static unsafe NativeBlock40Bytes113* GetLsHeadNode(std.ls* self)
    {
        return (NativeBlock40Bytes113*)(*(long*)self + 16);
    }
    internal static unsafe std.ls* InsertLsEntry(std.md* self, std.ls* result, NativeBlock32Bytes074* _Keyval)
    {
        cgq(self, result, _Keyval);
        return result;
    }
    internal static unsafe void ClearMlList(NativeBlock24N* self)
    {
        cgs(self);
    }
    internal static unsafe NativeBlock48Bytes121* GetLqHeadNode(std.lq* self)
    {
        return (NativeBlock48Bytes121*)(*(long*)self + 16);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualMoIterator(NativeBlock8Bytes065* self, NativeBlock8Bytes065* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }
    internal static unsafe VCompileUnitHeader* GetCompileUnitHeaderPointer(NativeBlock8Bytes070* self)
    {
        return (VCompileUnitHeader*)*(long*)self;
    }
    /// <summary>
    /// Compile unit headers are 88 bytes apart, so _Pos 2 gives base + 176.
    /// </summary>
    internal static unsafe VCompileUnitHeader* GetCompileUnitHeaderElement(NativeBlock24C* self, ulong _Pos)
    {
        return (VCompileUnitHeader*)((long)(_Pos * 88uL) + *(long*)self);
    }
    internal static unsafe NativeBlock8Bytes070* CopyCompileUnitIterator(NativeBlock24C* self, NativeBlock8Bytes070* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    /// <summary>
    /// Forwards the header pointer to cfd.
    /// </summary>
    internal static unsafe void PushCompileUnitHeader(NativeBlock24C* self, VCompileUnitHeader* _Val)
    {
        cfd(self, _Val);
    }
    internal static unsafe void ClearCompileUnitHeaders(NativeBlock24C* self)
    {
        cgy(self);
    }
    /// <summary>
    /// Equality test of the stored pointers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualDbIterator(NativeBlock8Bytes018* self, NativeBlock8Bytes018* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }
    /// <summary>
    /// Offset 32 from the stored node pointer.
    /// </summary>
    internal static unsafe NativeBlock16Bytes123* GetExHeadNode(NativeBlock8Bytes026* self)
    {
        return (NativeBlock16Bytes123*)(*(long*)self + 32);
    }
    internal static unsafe NativeBlock8Bytes026* CopyExIterator(NativeBlock16Bytes002* self, NativeBlock8Bytes026* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    /// <summary>
    /// Exact complement of IsEqualDcIterator on the same stored pointers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualDcIterator(NativeBlock8Bytes015* self, NativeBlock8Bytes015* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualDcIterator(NativeBlock8Bytes015* self, NativeBlock8Bytes015* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }
    internal static unsafe NativeBlock24Bytes119* GetEzHeadNode(NativeBlock8Bytes023* self)
    {
        return (NativeBlock24Bytes119*)(*(long*)self + 32);
    }
    internal static unsafe NativeBlock8Bytes023* CopyEzIterator(std.du* self, NativeBlock8Bytes023* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    /// <summary>
    /// Forwards the attribute pointer to cgc.
    /// </summary>
    internal static unsafe void PushDieAttribute(NativeBlock24B* self, TDieAttribute* _Val)
    {
        cgc(self, _Val);
    }
    internal static unsafe void ClearDieAttributes(NativeBlock24B* self)
    {
        chj(self);
    }
    internal static unsafe void DeallocateMrBuffer(std.mr* self)
    {
        bko((void*)*(long*)self, 1uL, 32uL, 8uL);
    }
    internal static unsafe void DeallocateKtBuffer(std.kt* self)
    {
        bko((void*)*(long*)self, 1uL, 32uL, 8uL);
    }
    internal static unsafe void DeallocateMsBuffer(std.ms* self)
    {
        bko((void*)*(long*)self, 1uL, 56uL, 8uL);
    }
    internal static unsafe void DeallocateMtBuffer(std.mt* self)
    {
        bko((void*)*(long*)self, 1uL, 64uL, 8uL);
    }
    internal static unsafe void DeallocateNcBuffer(NativeBlock16Bytes011* self)
    {
        bko((void*)*(long*)self, 1uL, 40uL, 8uL);
    }
    /// <summary>
    /// Uses 88, the same stride as GetCompileUnitHeaderElement.
    /// </summary>
    internal static unsafe void DeallocateCompileUnitBuffer(std.ne* self, VCompileUnitHeader* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 88uL, 8uL);
    }
    internal static unsafe void DeallocateEjBuffer(NativeBlock16Bytes010* self)
    {
        bko((void*)*(long*)self, 1uL, 48uL, 8uL);
    }
    internal static unsafe void DeallocateEkBuffer(NativeBlock16Bytes007* self)
    {
        bko((void*)*(long*)self, 1uL, 56uL, 8uL);
    }
    /// <summary>
    /// Passes 8 and 4 as constants, unlike the 8 and 8 used by the pointer buffers.
    /// </summary>
    internal static unsafe void DeallocateDieAttributeBuffer(std.mu* self, TDieAttribute* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 8uL, 4uL);
    }
    internal static unsafe std.ng* CastToNg(NativeBlock24Bytes061* self)
    {
        return (std.ng*)self;
    }
    internal static unsafe void DeallocateNgBuffer(std.ng* self, std.lt* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 8uL, 8uL);
    }
    internal static unsafe std.nk* CastToNk(NativeBlock24Bytes059* self)
    {
        return (std.nk*)self;
    }
    internal static unsafe void DeallocateNkBuffer(std.nk* self, std.lr* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 8uL, 8uL);
    }
    internal static unsafe std.no* CastToNo(NativeBlock24Bytes063* self)
    {
        return (std.no*)self;
    }
    internal static unsafe void DeallocateNoBuffer(std.no* self, std.lp* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 8uL, 8uL);
    }
    /// <summary>
    /// Stores only _Pnode; _Plist is not used.
    /// </summary>
    internal static unsafe NativeBlock8Bytes042* InitFoTree(NativeBlock8Bytes042* self, NativeBlock48Bytes034* _Pnode, NativeBlock16Bytes049* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe NativeBlock8Bytes039* InitFpTree(NativeBlock8Bytes039* self, NativeBlock56Bytes031* _Pnode, NativeBlock16Bytes046* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe ulong GetMgMaxSize(NativeBlock24L* self)
    {
        return 2305843009213693951uL;
    }
    internal static unsafe std.ll* InitLlTree(std.ll* self, std.nh* _Pnode, std.ni* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe ulong GetMjMaxSize(NativeBlock24J* self)
    {
        return 2305843009213693951uL;
    }
    internal static unsafe std.lm* InitLmTree(std.lm* self, std.nl* _Pnode, std.nm* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe ulong GetMlMaxSize(NativeBlock24N* self)
    {
        return 2305843009213693951uL;
    }
    internal static unsafe std.ln* InitLnTree(std.ln* self, std.np* _Pnode, std.ff* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    /// <summary>
    /// Forwards to clv with the container viewed as std.ng; the tag locals only choose the
    /// overload.
    /// </summary>
    internal static unsafe void CopyLtRange(NativeBlock24L* self, std.lt* _First, std.lt* _Last, std.lt* _Dest)
    {
        std._Unused_parameter _Unused_parameter;
        std._General_ptr_iterator_tag __unnamed;
        clv(_First, _Last, _Dest, (std.ng*)self, (std._General_ptr_iterator_tag)__unnamed, (std._Unused_parameter)_Unused_parameter);
    }
    internal static unsafe void CopyLrRange(NativeBlock24J* self, std.lr* _First, std.lr* _Last, std.lr* _Dest)
    {
        std._Unused_parameter _Unused_parameter;
        std._General_ptr_iterator_tag __unnamed;
        clw(_First, _Last, _Dest, (std.nk*)self, (std._General_ptr_iterator_tag)__unnamed, (std._Unused_parameter)_Unused_parameter);
    }
    internal static unsafe void CopyLpRange(NativeBlock24N* self, std.lp* _First, std.lp* _Last, std.lp* _Dest)
    {
        std._Unused_parameter _Unused_parameter;
        std._General_ptr_iterator_tag __unnamed;
        clx(_First, _Last, _Dest, (std.no*)self, (std._General_ptr_iterator_tag)__unnamed, (std._Unused_parameter)_Unused_parameter);
    }
    internal static unsafe void DeallocateNqBuffer(std.nq* self, NativeBlock40Bytes035* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 40uL, 8uL);
    }
    internal static unsafe void DeallocateFhBuffer(std.fh* self, NativeBlock48Bytes034* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 48uL, 8uL);
    }
    internal static unsafe void DeallocateFjBuffer(std.fj* self, NativeBlock56Bytes031* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 56uL, 8uL);
    }
    /// <summary>
    /// Calls cld on self viewed as oc, with the arguments 20, 0 and 20, then returns self.
    /// </summary>
    internal static unsafe nw* InitNwBuffer(nw* self)
    {
        cld((oc*)self, 20, 0, 20);
        return self;
    }
    /// <summary>
    /// Passes false and a tag that carries no data to clm, then returns result.
    /// </summary>
    internal static unsafe NativeBlock16Bytes108* InsertNxNode(std.du* self, NativeBlock16Bytes108* result, NativeBlock24Bytes119* _Val)
    {
        std._Not_a_node_tag _Not_a_node_tag;
        clm(self, result, false, _Val, (std._Not_a_node_tag)_Not_a_node_tag);
        return result;
    }
    internal static unsafe NativeBlock16Bytes111* InsertNyNode(NativeBlock16Bytes002* self, NativeBlock16Bytes111* result, NativeBlock16Bytes123* _Val)
    {
        std._Not_a_node_tag _Not_a_node_tag;
        cln(self, result, false, _Val, (std._Not_a_node_tag)_Not_a_node_tag);
        return result;
    }
    /// <summary>
    /// Unlike the two inserts above, clo takes no bool argument.
    /// </summary>
    internal static unsafe NativeBlock16Bytes102* InsertNzNode(std.ds* self, NativeBlock16Bytes102* result, NativeBlock48Bytes121* _Val)
    {
        std._Not_a_node_tag _Not_a_node_tag;
        clo(self, result, _Val, (std._Not_a_node_tag)_Not_a_node_tag);
        return result;
    }
    internal static unsafe NativeBlock16Bytes098* InsertOaNode(std.md* self, NativeBlock16Bytes098* result, NativeBlock40Bytes113* _Val)
    {
        std._Not_a_node_tag _Not_a_node_tag;
        clp(self, result, _Val, (std._Not_a_node_tag)_Not_a_node_tag);
        return result;
    }
    internal static unsafe NativeBlock16Bytes100* InsertObNode(std.me* self, NativeBlock16Bytes100* result, NativeBlock16Bytes117* _Val)
    {
        std._Not_a_node_tag _Not_a_node_tag;
        clq(self, result, _Val, (std._Not_a_node_tag)_Not_a_node_tag);
        return result;
    }
    internal static unsafe VCompileUnitHeader* GetCompileUnitHeaderAddress(VCompileUnitHeader* _Ptr)
    {
        return _Ptr;
    }
    /// <summary>
    /// Copies source into _Ptr through CopyCompileUnitHeader. On an exception the empty delete runs
    /// and the exception continues outward. ConstructCompileUnitHeadersAlt is identical.
    /// </summary>
    internal static unsafe void ConstructCompileUnitHeaders(std.ne* __unnamed000, VCompileUnitHeader* _Ptr, VCompileUnitHeader* source)
    {
        VCompileUnitHeader* ptr = _Ptr;
        bool flag = false;
        try
        {
            CopyCompileUnitHeader(_Ptr, source);
            flag = true;
        }
        finally
        {
            if (!flag)
            {
                delete(ptr, _Ptr);
            }
        }
    }

    /// <summary>
    /// Runs DisposeCompileUnitHeader in place; the storage is not released here.
    /// </summary>
    internal static unsafe void DestroyCompileUnitHeader(std.ne* __unnamed000, VCompileUnitHeader* _Ptr)
    {
        DisposeCompileUnitHeader(_Ptr);
    }

    internal static unsafe TDieAttribute* GetDieAttributeAddress(TDieAttribute* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void DeallocateDieAttribute(std.mu* __unnamed000, TDieAttribute* _Ptr)
    {
    }

    internal static unsafe void DestroyLtRange(std.lt* _First, std.lt* _Last, std.ng* _Al)
    {
    }

    internal static unsafe void DestroyLrRange(std.lr* _First, std.lr* _Last, std.nk* _Al)
    {
    }

    internal static unsafe void DestroyLpRange(std.lp* _First, std.lp* _Last, std.no* _Al)
    {
    }
    internal static unsafe void NoOpRange(od* self)
    {
    }
    internal static unsafe int CompareRangeAscending(od* lhs, od* rhs)
    {
        int num = 1;
        if (NextRandom() <= 16383)
        {
            num = -num;
        }
        return num;
    }
    /// <summary>
    /// Compares the first 32-bit field of each range as unsigned. 5 against 3 gives 1, equal values
    /// give 0, and 3 against 5 gives −1.
    /// </summary>
    internal static unsafe int CompareRangeOrder(od* lhs, od* rhs)
    {
        uint num = (uint)(*(int*)lhs);
        uint num2 = (uint)(*(int*)rhs);
        if (num > num2)
        {
            return 1;
        }
        // ~0 is −1, so this path yields −1 only when the values differ.
        int num3 = 0;
        if (num != num2)
        {
            num3 = ~num3;
        }
        return num3;
    }
    /// <summary>
    /// Three-way unsigned comparison of the first 32 bits at the address against the range's first
    /// 32 bits. 0xFFFFFFFF counts as larger than 1, not as −1.
    /// </summary>
    internal static unsafe int CompareAddressToRange(void* pAddr, od* ppRangeObj)
    {
        uint num = (uint)(*(int*)pAddr);
        uint num2 = (uint)(*(int*)ppRangeObj);
        if (num < num2)
        {
            return -1;
        }
        return num > num2 ? 1 : 0;
    }
    internal static unsafe void ClearMeTag(std.me* self, std._Not_a_node_tag _Freenode)
    {
    }
    internal static unsafe void ClearMdTag(std.md* self, std._Not_a_node_tag _Freenode)
    {
    }
    internal static unsafe void ClearDsTag(std.ds* self, std._Not_a_node_tag _Freenode)
    {
    }
    internal static unsafe void ClearDtTag(NativeBlock16Bytes002* self, std._Not_a_node_tag _Freenode)
    {
    }
    internal static unsafe void ClearDuTag(std.du* self, std._Not_a_node_tag _Freenode)
    {
    }
    /// <summary>
    /// Passes count with the constants 32 and 8.
    /// </summary>
    internal static unsafe void DeallocateNsBuffer(std.ns* self, std.nh* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 32uL, 8uL);
    }
    internal static unsafe void DeallocateNtBuffer(std.nt* self, std.nl* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 56uL, 8uL);
    }
    internal static unsafe void DeallocateNuBuffer(std.nu* self, std.np* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 64uL, 8uL);
    }
    /// <summary>
    /// Reinterprets _Plist as std.lv and lets cnj fill result.
    /// </summary>
    internal static unsafe std.lq* InitLqTree(std.ds* self, std.lq* result, std.lq _Plist)
    {
        std.lv _Plist_ = *(std.lv*)&_Plist;
        cnj(self, result, _Plist_);
        return result;
    }
    internal static unsafe std.ls* InitLsTree(std.md* self, std.ls* result, std.ls _Plist)
    {
        std.lw _Plist_ = *(std.lw*)&_Plist;
        cni(self, result, _Plist_);
        return result;
    }
    internal static unsafe std.lu* InitLuTree(std.me* self, std.lu* result, std.lu _Plist)
    {
        std.lx _Plist_ = *(std.lx*)&_Plist;
        cnh(self, result, _Plist_);
        return result;
    }
    /// <summary>
    /// Same guarded copy as ConstructCompileUnitHeaders.
    /// </summary>
    internal static unsafe void ConstructCompileUnitHeadersAlt(std.ne* __unnamed000, VCompileUnitHeader* _Ptr, VCompileUnitHeader* source)
    {
        VCompileUnitHeader* ptr = _Ptr;
        bool flag = false;
        try
        {
            CopyCompileUnitHeader(_Ptr, source);
            flag = true;
        }
        finally
        {
            if (!flag)
            {
                delete(ptr, _Ptr);
            }
        }
    }
    internal static unsafe void DeallocateEwNode(NativeBlock16Bytes010* self, NativeBlock48Bytes034* _Pnode)
    {
        bko((void*)_Pnode, 1uL, 48uL, 8uL);
    }
    internal static unsafe void DeallocateEyNode(NativeBlock16Bytes007* self, NativeBlock56Bytes031* _Pnode)
    {
        bko((void*)_Pnode, 1uL, 56uL, 8uL);
    }
    /// <summary>
    /// Dereferences the first 8 bytes of the name object to get the text pointer, unlike
    /// GetElfFileChars, which uses the object's own address.
    /// </summary>
    internal static unsafe sbyte* GetElfNameChars(VElfNameObject* self)
    {
        return (sbyte*)*(long*)self;
    }
    /// <summary>
    /// Compares the two stored 64-bit values as unsigned, so values above 2^63 order after smaller
    /// ones.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLessOf(NativeBlock8Bytes064* self, NativeBlock8Bytes064* _Right)
    {
        return (ulong)*(long*)self < (ulong)*(long*)_Right;
    }
    internal static unsafe TDieAttribute* GetOgHeadNode(NativeBlock8Bytes069* self)
    {
        return (TDieAttribute*)*(long*)self;
    }
    internal static unsafe NativeBlock8Bytes069* CopyOgIterator(NativeBlock24B* self, NativeBlock8Bytes069* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    /// <summary>
    /// Forwards to DisposeSymbolMap.
    /// </summary>
    internal static unsafe void DisposeSymbolMapAlt(VElfSymbolMap* self)
    {
        DisposeSymbolMap(self);
    }
    internal static unsafe void ClearDfTree(NativeBlock16Bytes090* self)
    {
        cqr((std.ed*)self);
    }
    internal static unsafe void DisposeSymbolNamesMapAlt(VElfSymbolNamesMap* self)
    {
        DisposeSymbolNamesMap(self);
    }
    /// <summary>
    /// Forwards to coz.
    /// </summary>
    internal static unsafe void DisposeNamesObjectMap(VElfNamesObjectMap* self)
    {
        coz(self);
    }
    internal static unsafe void ClearDgTree(NativeBlock16Bytes087* self)
    {
        cqh((NativeBlock16Bytes001*)self);
    }
    /// <summary>
    /// True when bce or bcf has reached 2 or more; false only when both are below 2.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasPendingInit()
    {
        int result;
        if (bce < 2 && bcf < 2)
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
    /// For any container other than Container_PE, the ELF header must validate and cps(elf, false)
    /// must succeed; PE containers skip both checks. _CleanProcessingMaps runs only on the success
    /// path, so an early false leaves the maps as they were.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ProcessDwarfContainer(Vector.MCD.LinkMap.Reader.DWARF.DWARFContainerType container, VElfFile* elf)
    {
        if (container != Vector.MCD.LinkMap.Reader.DWARF.DWARFContainerType.Container_PE)
        {
            if (!ValidateElfHeader(elf))
            {
                return false;
            }
            if (!cps(elf, false))
            {
                return false;
            }
        }
        _CleanProcessingMaps(elf);
        return true;
    }
    /// <summary>
    /// Get-or-create for an unknown type of byteSize in the global scope: a 0 from the lookup
    /// triggers creation. Without a factory both calls return 0, so the result is 0.
    /// </summary>
    internal static unsafe ulong sGetSymbolTableBaseEntryTypeObjId(VCLIFactoryWrapper* pFactory, ulong objIdGlobalScope, uint byteSize)
    {
        ulong num = GetUnknownTypeId(pFactory, byteSize, objIdGlobalScope);
        if (num == 0)
        {
            num = CreateUnknownTypeId(pFactory, byteSize, objIdGlobalScope);
        }
        return num;
    }
    /// <summary>
    /// 32-byte stride: _Pos 3 gives base + 96.
    /// </summary>
    internal static unsafe NativeBlock32Bytes074* GetOvElement(NativeBlock24O* self, ulong _Pos)
    {
        return (NativeBlock32Bytes074*)((long)(_Pos * 32uL) + *(long*)self);
    }
    internal static unsafe void PushOvElement(NativeBlock24O* self, NativeBlock32Bytes074* _Val)
    {
        cpv(self, _Val);
    }
    internal static unsafe void ClearOvList(NativeBlock24O* self)
    {
        cqu(self);
    }
    /// <summary>
    /// 8-byte stride for section-header pointers: _Pos 3 gives base + 24.
    /// </summary>
    internal static unsafe Elf64_Shdr** GetOwElement(NativeBlock24A* self, ulong _Pos)
    {
        return (Elf64_Shdr**)((long)(_Pos * 8uL) + *(long*)self);
    }
    internal static unsafe void PushElfSectionHeader(NativeBlock24A* self, Elf64_Shdr** _Val)
    {
        cqc(self, _Val);
    }
    internal static unsafe void ClearElfSectionHeaders(NativeBlock24A* self)
    {
        cqz(self);
    }
    /// <summary>
    /// True only when the two stored pointers differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualDeIterator(NativeBlock8Bytes014* self, NativeBlock8Bytes014* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }
    internal static unsafe NativeBlock8Bytes022* ClearFdList(NativeBlock8Bytes022* self)
    {
        crk((NativeBlock8Bytes038*)self);
        return self;
    }
    /// <summary>
    /// Same offset-32 computation as GetFdHeadNodeAlt.
    /// </summary>
    internal static unsafe NativeBlock16Bytes118* GetFdHeadNode(NativeBlock8Bytes022* self)
    {
        return (NativeBlock16Bytes118*)(*(long*)self + 32);
    }
    internal static unsafe NativeBlock16Bytes118* GetFdHeadNodeAlt(NativeBlock8Bytes022* self)
    {
        return (NativeBlock16Bytes118*)(*(long*)self + 32);
    }
    /// <summary>
    /// Forwards to cse with the uint key, then returns result.
    /// </summary>
    internal static unsafe NativeBlock16Bytes107* InsertOxEntry(std.ed* self, NativeBlock16Bytes107* result, uint* _Keyval)
    {
        cse(self, result, _Keyval);
        return result;
    }
    internal static unsafe NativeBlock8Bytes022* CopyFdIterator(std.ed* self, NativeBlock8Bytes022* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    /// <summary>
    /// True only when CompareAtlString reports 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AtlStringEquals(ATL.ac* str1, sbyte* psz2)
    {
        return CompareAtlString(str1, psz2) == 0;
    }
    /// <summary>
    /// Passes count with the constants 32 and 8, the stride of GetOvElement.
    /// </summary>
    internal static unsafe void DeallocateOyBuffer(std.oy* self, NativeBlock32Bytes074* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 32uL, 8uL);
    }
    internal static unsafe void DeallocateOzBuffer(std.oz* self, Elf64_Shdr** _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 8uL, 8uL);
    }
    internal static unsafe void DeallocateEoBuffer(NativeBlock16Bytes009* self)
    {
        bko((void*)*(long*)self, 1uL, 48uL, 8uL);
    }
    internal static unsafe void DeallocateEpBuffer(NativeBlock16Bytes006* self)
    {
        bko((void*)*(long*)self, 1uL, 48uL, 8uL);
    }
    internal static unsafe NativeBlock8Bytes041* InitFaTree(NativeBlock8Bytes041* self, NativeBlock48Bytes033* _Pnode, NativeBlock16Bytes048* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe void DeallocateFbBuffer(std.fb* self, NativeBlock48Bytes033* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 48uL, 8uL);
    }
    internal static unsafe void DeallocateFkBuffer(std.fk* self, NativeBlock48Bytes030* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 48uL, 8uL);
    }
    internal static unsafe NativeBlock32Bytes074* GetStringAddress(NativeBlock32Bytes074* _Ptr)
    {
        return _Ptr;
    }
    internal static unsafe Elf64_Shdr** GetElfSectionAddress(Elf64_Shdr** _Ptr)
    {
        return _Ptr;
    }
    internal static unsafe void DeallocateElfSectionNode(std.oz* __unnamed000, Elf64_Shdr** _Ptr)
    {
    }
    internal static unsafe void DeallocateEmNode(NativeBlock16Bytes009* self, NativeBlock48Bytes033* _Pnode)
    {
        bko((void*)_Pnode, 1uL, 48uL, 8uL);
    }
    internal static unsafe void DeallocateNewEmNode(NativeBlock16Bytes001* self, NativeBlock48Bytes033* _Newnode)
    {
        bko((void*)_Newnode, 1uL, 48uL, 8uL);
    }
    internal static unsafe void DeallocateFcNode(NativeBlock16Bytes006* self, NativeBlock48Bytes030* _Pnode)
    {
        bko((void*)_Pnode, 1uL, 48uL, 8uL);
    }
    internal static unsafe void DeallocateNewFcNode(std.ed* self, NativeBlock48Bytes030* _Newnode)
    {
        bko((void*)_Newnode, 1uL, 48uL, 8uL);
    }
    /// <summary>
    /// Returns 4 for every buffer; self is not read.
    /// </summary>
    internal static unsafe ushort GetElfBufferSize(VElfBuffer* self)
    {
        return 4;
    }
    /// <summary>
    /// Frees the bridge's GCHandle and clears the slot through FreeDwarfReaderHandle.
    /// </summary>
    internal static unsafe void FreeDwarfBridge(VDWARFReaderWrapperBridge* self)
    {
        FreeDwarfReaderHandle((cj*)self);
    }
    /// <summary>
    /// Frees the handle and sets the slot to 0. Freeing again would convert 0 to a GCHandle, which
    /// GCHandle rejects with InvalidOperationException.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeDwarfReaderHandle(cj* self)
    {
        GCHandle hw = (GCHandle)new IntPtr(*(long*)self);
        hw.Free();
        *(long*)self = 0L;
    }
    internal static unsafe void ClearPyTree(NativeBlock16Bytes083* self)
    {
        ctk((std.qa*)self);
    }
    /// <summary>
    /// Stores languageId in the first 4 bytes of the manager.
    /// </summary>
    internal static unsafe void SetResourceLanguage(VElfResourceManager* self, int languageId)
    {
        *(int*)self = languageId;
    }
    /// <summary>
    /// Creates the 40-byte manager on first use and caches it in bgh; later calls return the cached
    /// pointer.
    /// </summary>
    internal static unsafe VElfResourceManager* GetResourceManager()
    {
        if (bgh == null)
        {
            VElfResourceManager* ptr = (VElfResourceManager*)AllocateNative(40uL);
            // flag guards the ctb call: if ctb throws, the finally releases the 40-byte block and
            // bgh keeps its null value.
            bool flag = false;
            VElfResourceManager* ptr2;
            try
            {
                if (ptr != null)
                {
                    ptr2 = ctb(ptr);
                    flag = true;
                }
                else
                {
                    ptr2 = null;
                    flag = true;
                }
            }
            finally
            {
                if (!flag)
                {
                    delete(ptr, 40uL);
                }
            }
            // A failed allocation stores null here, so the next call tries again.
            bgh = ptr2;
        }
        return bgh;
    }

    internal static unsafe NativeBlock8Bytes020* CopyQaIterator(std.qa* self, NativeBlock8Bytes020* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    internal static unsafe void DeallocateQfBuffer(NativeBlock16Bytes004* self)
    {
        bko((void*)*(long*)self, 1uL, 48uL, 8uL);
    }

    internal static unsafe NativeBlock8Bytes036* InitQgTree(NativeBlock8Bytes036* self, NativeBlock48Bytes028* _Pnode, NativeBlock16Bytes044* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe void DeallocateQhBuffer(std.qh* self, NativeBlock48Bytes028* _Ptr, ulong _Count)
    {
        bko((void*)_Ptr, _Count, 48uL, 8uL);
    }

    internal static unsafe void DeallocateQdNode(NativeBlock16Bytes004* self, NativeBlock48Bytes028* _Pnode)
    {
        bko((void*)_Pnode, 1uL, 48uL, 8uL);
    }

    /// <summary>
    /// Always returns 0.
    /// </summary>
    internal static int _AfxInitManaged()
    {
        return 0;
    }
    /// <summary>
    /// Registers cvs with _atexit_m.
    /// </summary>
    internal static unsafe void RegisterExitCallback()
    {
        _atexit_m(&cvs);
    }
    /// <summary>
    /// Calls RawDllMain with reason 1 and returns self unchanged.
    /// </summary>
    internal static unsafe PostRawDllMain* PostRawDllMainHandler(PostRawDllMain* self)
    {
        RawDllMain(null, 1u, null);
        return self;
    }
    /// <summary>
    /// Calls RawDllMain with reason 1 now and queues RunPostExitCallback, which later calls it with
    /// reason 0. The two calls therefore come in attach-then-detach order.
    /// </summary>
    internal static unsafe void RegisterPostExit()
    {
        RawDllMain(null, 1u, null);
        _atexit_m(&RunPostExitCallback);
    }

    internal static unsafe void RunPostExitCallback()
    {
        RawDllMain(null, 0u, null);
    }

    /// <summary>
    /// Always throws, carrying both the original load failure and the one raised while undoing it.
    /// nestedException may be null.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new d.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new d.ModuleLoadException(errorMessage);
    }

    /// <summary>
    /// Always throws, with innerException as the cause; innerException may be null.
    /// </summary>
    internal static void ThrowModuleLoadExceptionWithInner(string errorMessage, Exception innerException)
    {
        throw new d.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds the handler to the module uninitializer. RegisterUnloadEvents uses it for
    /// OnDomainUnload.
    /// </summary>
    internal static void RegisterUninitializer(EventHandler handler)
    {
        global::d.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// True only for __scrt_native_dllmain_reason values above 1; 0 and 1 give false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        int result;
        if (__scrt_native_dllmain_reason > 1u)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result != 0;
    }
    /// <summary>
    /// Returns 0; the cookie is not read.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe int KeepAliveCookie(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when cwg() holds while bjp is false, or when cwh() holds, bjv is false and the native
    /// startup state is uninitialized. &amp;&amp; binds tighter than ||, so the state test belongs
    /// only to the second clause.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    [SecuritySafeCritical]
    internal static bool ShouldRunNativeShutdown()
    {
        int result;
        if (cwg() && !bjp || cwh() && !bjv && __scrt_current_native_startup_state == global::__scrt_native_startup_state.uninitialized)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result != 0;
    }
    /// <summary>
    /// Returns bjn unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeStarted()
    {
        return bjn;
    }
    internal static void ResetExitRegistered()
    {
        ExitRegistered = 0;
    }
    internal static void ResetUnloadStarted()
    {
        UnloadStarted = 0;
    }
    internal static void ResetNativeStartupFailed()
    {
        NativeStartupFailed = false;
    }
    internal static void ResetTertiaryProgress()
    {
        TertiaryProgress = d.Progress.NotStarted;
    }
    internal static void ResetPrimaryProgress()
    {
        PrimaryProgress = d.Progress.NotStarted;
    }
    internal static void ResetQuaternaryProgress()
    {
        QuaternaryProgress = d.Progress.NotStarted;
    }
    internal static void ResetSecondaryProgress()
    {
        SecondaryProgress = d.Progress.NotStarted;
    }
    /// <summary>
    /// Records the default-appdomain message before calling cwk, so a later GetLoadErrorMessage on
    /// the same self returns this text.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe void ReportAppDomainInitFailure(d.LanguageSupport* self)
    {
        SetLoadErrorMessage((rp*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        cwk();
    }

    /// <summary>
    /// Same pattern: the message is set first, then OnDomainUnload is registered as the
    /// uninitializer handler.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void RegisterUnloadEvents(d.LanguageSupport* self)
    {
        SetLoadErrorMessage((rp*)self, "The C++ module failed to load during registration for the unload events.\n");
        RegisterUninitializer(OnDomainUnload);
    }
    /// <summary>
    /// Forwards to _app_exit_callback. Both the unload path and the load-failure path call it.
    /// </summary>
    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs _exit_callback and clears bjp. If bjs was set, it also runs _cexit and returns the
    /// native startup state to uninitialized before clearing bjs. bjv is cleared last, and the
    /// result is always 0.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int RunExitCallbackCleanup(void* cookie)
    {
        _exit_callback();
        bjp = false;
        if (bjs)
        {
            _cexit();
            __scrt_current_native_startup_state = global::__scrt_native_startup_state.uninitialized;
            bjs = false;
        }
        bjv = false;
        return 0;
    }
    /// <summary>
    /// Runs only when ExitRegistered is nonzero. Interlocked.Exchange lets only the first caller
    /// proceed, because later callers see UnloadStarted already at 1.
    /// </summary>
    [SecurityCritical]
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnDomainUnload(object sender, EventArgs e)
    {
        if (ExitRegistered != 0 && Interlocked.Exchange(ref UnloadStarted, 1) == 0)
        {
            // The decrement result is taken before the app exit callback runs, so cxb runs
            // afterwards only when this unload brought bjq to 0. For example, bjq going from 1 to
            // 0 runs cxb, but going from 2 to 1 does not.
            bool flag = Interlocked.Decrement(ref bjq) == 0;
            RunAppExitCallback();
            if (flag)
            {
                cxb();
            }
        }
    }

    /// <summary>
    /// Undoes LoadNativeModule's increment of bjq and runs the app exit callback, then calls cxb if
    /// the count reached 0. Any exception raised meanwhile is rethrown as a nested module-load
    /// exception carrying innerException.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void ReleaseOnLoadFailure(d.LanguageSupport* self, Exception innerException)
    {
        try
        {
            bool flag = Interlocked.Decrement(ref bjq) == 0;
            RunAppExitCallback();
            if (flag)
            {
                cxb();
            }
        }
        catch (Exception nestedException)
        {
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
        catch
        {
            // Reached for throws that are not Exception instances, so no nested exception object
            // is available.
            ThrowNestedModuleLoadException(innerException, null);
        }
    }
    /// <summary>
    /// Allocates the GCHandle for the error-message slot at self and returns self.
    /// </summary>
    [SecurityCritical]
    internal static unsafe d.LanguageSupport* InitLanguageSupportHandle(d.LanguageSupport* self)
    {
        AllocLoadErrorHandle((rp*)self);
        return self;
    }
    /// <summary>
    /// Frees the message handle through FreeLoadErrorHandle.
    /// </summary>
    [SecurityCritical]
    internal static unsafe void DisposeLanguageSupportHandle(d.LanguageSupport* self)
    {
        FreeLoadErrorHandle((rp*)self);
    }
    /// <summary>
    /// Sets the generic load message, raises bjq, then runs cwy. Later stages overwrite the
    /// message, so on failure the ModuleLoadException carries the text of the last stage that set
    /// one.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static unsafe void LoadNativeModule(d.LanguageSupport* self)
    {
        bool flag = false;
        // The increment and the flag assignment sit in the finally of an empty try inside a
        // constrained region, so a thread abort cannot fall between them and leave bjq raised with
        // flag still false.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetLoadErrorMessage((rp*)self, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref bjq);
                flag = true;
            }
            cwy(self);
        }
        catch (Exception innerException)
        {
            // flag is true only after the increment, so the counter is undone only if it was
            // actually raised.
            if (flag)
            {
                ReleaseOnLoadFailure(self, innerException);
            }
            // ThrowModuleLoadExceptionWithInner always throws. If ReleaseOnLoadFailure throws
            // first, its nested exception propagates instead.
            ThrowModuleLoadExceptionWithInner(GetLoadErrorMessage((rp*)self), innerException);
        }
        catch
        {
            if (flag)
            {
                ReleaseOnLoadFailure(self, null);
            }
            ThrowModuleLoadExceptionWithInner(GetLoadErrorMessage((rp*)self), null);
        }
    }

    /// <summary>
    /// Single-level lookup: the first 8 bytes at self are a GCHandle whose target is the current
    /// message string.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe string GetLoadErrorMessage(rp* self)
    {
        GCHandle hw = (GCHandle)new IntPtr(*(long*)self);
        return (string)hw.Target;
    }
    /// <summary>
    /// Replaces the handle's target in place and returns self; the stored handle value does not
    /// change.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe rp* SetLoadErrorMessage(rp* self, string t)
    {
        GCHandle hw = (GCHandle)new IntPtr(*(long*)self);
        hw.Target = t;
        return self;
    }
    /// <summary>
    /// Frees the handle and sets the slot to 0.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeLoadErrorHandle(rp* self)
    {
        GCHandle hw = (GCHandle)new IntPtr(*(long*)self);
        hw.Free();
        *(long*)self = 0L;
    }
    /// <summary>
    /// Allocates a GCHandle with no target and stores its value in the first 8 bytes of self, as
    /// AllocFactoryHandle does for the factory block.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe rp* AllocLoadErrorHandle(rp* self)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
        long num = (long)ptr.ToPointer();
        long num2 = (long)num;
        *(long*)self = num2;
        return self;
    }
    /// <summary>
    /// Returns the GCHandle rebuilt from ManagedStateHandle, boxed as ValueType, or null when the
    /// field is null. The handle itself is returned, not its target.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType GetManagedStateValue()
    {
        if (ManagedStateHandle != null)
        {
            nint num = (nint)new IntPtr(ManagedStateHandle);
            return (ValueType)GCHandle.FromIntPtr(num);
        }
        return null;
    }

    /// <summary>
    /// Sets ManagedStateHandle to null before passing value to cxo, so GetManagedStateValue returns
    /// null right after this first step.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void SetManagedStateValue(object value)
    {
        ManagedStateHandle = null;
        cxo(value);
    }
    /// <summary>
    /// True when cxp() returns an object. EnterManagedState and both Try methods rely on this test.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasManagedState()
    {
        return cxp() != null;
    }

    /// <summary>
    /// The first entry creates a new object and resets the count to 0 before incrementing, so the
    /// count is 1 after the first call, and each later call adds one.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EnterManagedState()
    {
        if (!HasManagedState())
        {
            SetManagedStateValue(new object());
            ManagedStateRefCount = 0;
        }
        ManagedStateRefCount++;
    }
    /// <summary>
    /// Each call removes one entry, and cxq runs when the count reaches 0. Calls must pair with
    /// EnterManagedState for the count to reach exactly 0.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitManagedState()
    {
        ManagedStateRefCount--;
        if (ManagedStateRefCount == 0)
        {
            cxq();
        }
    }

    /// <summary>
    /// Monitor.Enter on the object from cxp(). Monitor requires a matching UnlockManagedState on
    /// the same thread.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void LockManagedState()
    {
        Monitor.Enter(cxp());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void UnlockManagedState()
    {
        Monitor.Exit(cxp());
    }

    /// <summary>
    /// Locks only when the state object exists and reports whether it did, so the caller unlocks
    /// only after true.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryLockManagedState()
    {
        bool result = false;
        if (HasManagedState())
        {
            LockManagedState();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Unlocks only when the state object exists and reports whether it did.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryUnlockManagedState()
    {
        bool result = false;
        if (HasManagedState())
        {
            UnlockManagedState();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Enters the state, creating it on first use, then confirms that it exists. Both _initatexit
    /// functions continue only on true.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BeginManagedState()
    {
        EnterManagedState();
        return HasManagedState();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EndManagedState()
    {
        ExitManagedState();
    }

    /// <summary>
    /// Once managed state is entered, allocates a 256-byte exit list, stores it encoded in bkh and
    /// bkl, and sets bki to 32. Returns 1 on that path and 0 otherwise.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        bool flag = true;
        int result = 0;
        if (BeginManagedState() == flag)
        {
            IntPtr intPtr = Marshal.AllocHGlobal(256);
            // bkl starts equal to bkh, so the list begins with no entries; 32 slots is 256 / 8 for
            // 8-byte function pointers.
            bkh = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            bkl = bkh;
            bki = 32UL;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same setup for the per-app-domain list in the named fields, but it returns 1 even when
    /// BeginManagedState fails.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        bool flag = true;
        if (BeginManagedState() == flag)
        {
            // AllocHGlobal memory is not zeroed, so the slots hold arbitrary bytes until entries
            // are written.
            IntPtr intPtr = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32UL;
        }
        return 1;
    }

    /// <summary>
    /// The module that defines d.ThisModule supplies the metadata that ResolveMethodPointer
    /// resolves tokens against.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(global::d.ThisModule).Module.ModuleHandle;
    }
    /// <summary>
    /// Treats the incoming pointer value as a metadata method token, not as code. It is narrowed to
    /// int, resolved to a RuntimeMethodHandle in this module, and the handle's native function
    /// pointer is returned. A value that is not a method token of this module makes
    /// ResolveMethodHandle throw.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        ModuleHandle module = GetThisModuleHandle();
        RuntimeMethodHandle methodHandle = module.ResolveMethodHandle((int)(nint)methodToken);
        IntPtr functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
