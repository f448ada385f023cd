/*
 * Binds xiocrt's critical section, raw handle I/O, device control, positioning and wide
 * shared-open entry points. All are StdCall except the C stream calls _wfsopen and fflush.
 * OpenDeviceHandleMode brackets its handle check and open with EnterCriticalSection and
 * LeaveCriticalSection on the section 8 bytes into a device stream, leaving it on each return
 * path.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    /// <summary>
    /// Pairs with InitializeCriticalSection, which is declared among the file creation imports.
    /// </summary>
    [DllImport("xiocrt", EntryPoint="DeleteCriticalSection", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);
    /// <summary>
    /// Takes a handle, a control code, input and output buffers with their sizes, a pointer for the
    /// returned byte count, and an _OVERLAPPED pointer.
    /// </summary>
    [DllImport("xiocrt", EntryPoint="DeviceIoControl", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int DeviceIoControl(void* p0, uint p1, void* p2, uint p3, void* p4, uint p5, uint* p6, _OVERLAPPED* p7);
    [DllImport("xiocrt", EntryPoint="EnterCriticalSection", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* p0);
    /// <summary>
    /// ReadFile and WriteFile share one shape: a handle, a buffer, a 32-bit count, a uint pointer
    /// for the count moved, and an _OVERLAPPED pointer. Each returns an int.
    /// </summary>
    [DllImport("xiocrt", EntryPoint="ReadFile", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int ReadFile(void* p0, void* p1, uint p2, uint* p3, _OVERLAPPED* p4);
    [DllImport("xiocrt", EntryPoint="LeaveCriticalSection", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* p0);
    [DllImport("xiocrt", EntryPoint="_wfsopen", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe _iobuf* _wfsopen(char* p0, char* p1, int p2);
    [DllImport("xiocrt", EntryPoint="fflush", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe int fflush(_iobuf* p0);
    [DllImport("xiocrt", EntryPoint="WriteFile", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int WriteFile(void* p0, void* p1, uint p2, uint* p3, _OVERLAPPED* p4);
    /// <summary>
    /// The move distance is passed by value as a _LARGE_INTEGER, and a _LARGE_INTEGER pointer
    /// receives a result.
    /// </summary>
    [DllImport("xiocrt", EntryPoint="SetFilePointerEx", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe int SetFilePointerEx(void* p0, _LARGE_INTEGER p1, _LARGE_INTEGER* p2, uint p3);
    }
