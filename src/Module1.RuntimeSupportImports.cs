/*
 * Declares native runtime support used by this module: nothrow allocation and free, nothrow array
 * allocation, a fiber id query, a fatal message exit, security cookie setup, and a reader for a
 * native exception's message.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    /// <summary>
    /// Unlike the xiocrt imports, these declarations have no DllImport attribute and name no
    /// library. PreserveSig keeps the native signature unchanged.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] 
    public static extern unsafe void* @new(uint p0, StandardLibrary.nothrow_t* p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] 
    public static extern unsafe void delete(void* p0, StandardLibrary.nothrow_t* p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] 
    public static extern unsafe void* NewArrayNoThrow(uint p0, StandardLibrary.nothrow_t* p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public static extern unsafe void* _getFiberPtrId();
    [DllImport("xiocrt", EntryPoint="_amsg_exit", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void _amsg_exit(int p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public static extern void __security_init_cookie();
    /// <summary>
    /// With ThisCall, p0 is the exception object whose message pointer is returned.
    /// </summary>
    [DllImport("xiocrt", EntryPoint="GetExceptionMessage", CallingConvention=CallingConvention.ThisCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe sbyte* GetExceptionMessage(StandardLibrary.exception* p0);
    }
