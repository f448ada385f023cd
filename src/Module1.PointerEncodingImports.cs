/*
 * Binds xiocrt's pointer encoding routines and a frame unwind filter. _initatexit_m and
 * _initatexit_app_domain store their exit list pointers only after passing them through
 * _encode_pointer. Code that walks those lists needs the matching decode to get usable addresses
 * back.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    [DllImport("xiocrt", EntryPoint="_encode_pointer", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe void* _encode_pointer(void* p0);
    [DllImport("xiocrt", EntryPoint="_decode_pointer", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe void* _decode_pointer(void* p0);
    [DllImport("xiocrt", EntryPoint="_encoded_null", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe void* _encoded_null();
    /// <summary>
    /// Takes an exception pointers record and returns an int filter result.
    /// </summary>
    [DllImport("xiocrt", EntryPoint="__FrameUnwindFilter", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
    }
