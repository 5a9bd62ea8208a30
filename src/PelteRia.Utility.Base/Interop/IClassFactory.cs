/*
 * Declares the COM class-factory interface for interop, through which CreateInstance builds
 * objects for a requested interface ID. Because it derives from IUnknown, its method order must
 * match the native vtable.
 */
using System;
using System.Runtime.InteropServices;

namespace PelteRia.Utility.Base.Interop
{
    /// <summary>
    /// IClassFactory Interface
    /// </summary>
    [ComImport]
    [Guid("00000001-0000-0000-c000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IClassFactory
    {
        void CreateInstance([MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter, ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppvObject);
        void LockServer(bool fLock);
    }
}
