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
    /// <summary>
    /// Same sentinel rule as the DllMain reason: uint.MaxValue means unset.
    /// </summary>
    internal static bool IsVcclritReasonSet()
        {
        return unchecked((byte)(__native_vcclrit_reason != uint.MaxValue ? 1 : 0)) != 0;
        }
    /// <summary>
    /// Returns true when no DllMain reason is set, or when a vcclrit reason is set, or when the
    /// DllMain reason is neither attach (1) nor detach (0). In C#, &amp;&amp; binds tighter than
    /// ||, so the last two tests form one clause.
    /// </summary>
    internal static bool IsShutdownPending()
        {
        return unchecked(
        (byte)(__native_dllmain_reason != uint.MaxValue ? 1 : 0) == 0
        || (byte)(__native_vcclrit_reason != uint.MaxValue ? 1 : 0) != 0
        || (byte)(__native_dllmain_reason == 1u ? 1 : 0) == 0
        && (byte)(__native_dllmain_reason == 0u ? 1 : 0) == 0
        ? 1 : 0) != 0;
        }
    /// <summary>
    /// The cookie argument is ignored. The method only keeps a constant alive and always returns 0.
    /// </summary>
    internal static int KeepAliveCookie(void* cookie)
        {
        GC.KeepAlive(int.MaxValue);
        return 0;
        }
    [DllImport("xiocrt", EntryPoint="terminate", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern void terminate();
    }
