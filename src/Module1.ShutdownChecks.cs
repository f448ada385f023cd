/*
 * Holds the C runtime exit import and checks on the native load reasons, where uint.MaxValue marks
 * a reason that was never set.
 */
using System;
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    [DllImport("xiocrt", EntryPoint="_cexit", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void _cexit();
    internal static bool IsVcclritReasonSet()
        {
        return __native_vcclrit_reason != uint.MaxValue;
        }
    internal static bool IsShutdownPending()
        {
        // True when the DllMain reason is unset, when the vcclrit reason is set, or when the
        // DllMain reason is neither 1 nor 0. Because && binds tighter than ||, the last two tests
        // form one case.
        return __native_dllmain_reason == uint.MaxValue
        || __native_vcclrit_reason != uint.MaxValue
        || __native_dllmain_reason != 1u
        && __native_dllmain_reason != 0u;
        }
    internal static int KeepAliveCookie(void* cookie)
        {
        GC.KeepAlive(int.MaxValue);
        return 0;
        }
    [DllImport("xiocrt", EntryPoint="terminate", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern void terminate();
    }
