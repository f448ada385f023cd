/*
 * Binds xiocrt's _fsopen, which takes a narrow path, a narrow mode string and an int third
 * argument and returns an _iobuf stream pointer.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    [DllImport("xiocrt", EntryPoint="_fsopen", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe _iobuf* _fsopen(sbyte* p0, sbyte* p1, int p2);
    }
