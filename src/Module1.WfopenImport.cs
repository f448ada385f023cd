/*
 * Binds xiocrt's _wfopen, which takes a wide path and a wide mode string and returns an _iobuf
 * stream pointer.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    [DllImport("xiocrt", EntryPoint="_wfopen", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe _iobuf* _wfopen(char* p0, char* p1);
    }
