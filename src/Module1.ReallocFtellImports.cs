/*
 * Binds xiocrt's realloc, which takes a block and a 32-bit size, and _ftelli64, which returns a
 * 64-bit position for an _iobuf stream.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    [DllImport("xiocrt", EntryPoint="realloc", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* realloc(void* p0, uint p1);
    [DllImport("xiocrt", EntryPoint="_ftelli64", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe long _ftelli64(_iobuf* p0);
    }
