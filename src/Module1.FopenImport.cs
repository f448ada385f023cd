/*
 * Binds xiocrt's fopen, which takes a narrow path and a narrow mode string and returns an _iobuf
 * stream pointer.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    [DllImport("xiocrt", EntryPoint="fopen", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe _iobuf* fopen(sbyte* p0, sbyte* p1);
    }
