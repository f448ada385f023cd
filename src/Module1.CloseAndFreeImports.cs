/*
 * Declares the xiocrt entry points that the stream code uses to release handles and files and to
 * allocate and free native memory. Each import sets SetLastError, so the runtime saves the native
 * error code after the call for Marshal.GetLastWin32Error. SuppressUnmanagedCodeSecurity skips the
 * per-call security stack walk.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    /// <summary>
    /// ThisCall passes p0 as the instance pointer, and p1 follows as an ordinary argument.
    /// </summary>
    [DllImport("xiocrt", EntryPoint="CopyPool", CallingConvention=CallingConvention.ThisCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe StandardLibrary.PoolOps* CopyPool(StandardLibrary.PoolOps* p0, StandardLibrary.PoolOps* p1);
    /// <summary>
    /// CloseDeviceHandles passes the handle kept at offset 32 of a device stream here, then zeroes
    /// that field.
    /// </summary>
    [DllImport("xiocrt", EntryPoint="CloseHandle", CallingConvention=CallingConvention.StdCall, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int CloseHandle(void* p0);
    [DllImport("xiocrt", EntryPoint="fclose", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int fclose(_iobuf* p0);
    /// <summary>
    /// The memory streams pass their buffer here only when bit 1 of the flag byte is set.
    /// </summary>
    [DllImport("xiocrt", EntryPoint="free", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe void free(void* p0);
    [DllImport("xiocrt", EntryPoint="malloc", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe void* malloc(uint p0);
    }
