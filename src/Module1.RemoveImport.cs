/*
 * Binds xiocrt's remove under the escaped name @remove; it takes a narrow path and returns an int
 * status.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    [DllImport("xiocrt", EntryPoint="remove", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int @remove(sbyte* p0);
    }
