/*
 * Holds the static state shared by the load, unload and exit logic, and the imports that report
 * module load failures. FixedAddressValueType gives each marked field one fixed storage location,
 * so pointers to it stay valid. The DllMain reason checks compare __native_dllmain_reason against
 * uint.MaxValue for unset, and against 1 and 0.
 */
using System;
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    /// <summary>
    /// OnAppDomainUnload swaps this to 1 with Interlocked.Exchange, so only the first caller runs
    /// the exit path. ResetExitGuard puts it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitGuard;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitProgress;
    [FixedAddressValueType]
    internal static bool ProcessExitPending;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State ShutdownProgress;
    /// <summary>
    /// OnAppDomainUnload does nothing unless this is nonzero; ResetExitRegistered sets it to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitRegistered;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State UnloadProgress;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State ThreadProgress;
    /// <summary>
    /// _initatexit_app_domain sets this to 32 entries alongside the begin and end pointers.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitbegin_app_domain;
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Holds a GCHandle in raw pointer form, read back by GetManagedHandleValue; null means no
    /// handle is stored.
    /// </summary>
    [FixedAddressValueType]
    internal static void* ManagedHandleSlot;
    /// <summary>
    /// The nesting count for EnterManagedScope. The handle is freed when the count drops back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int LockDepth;
    [DllImport("xiocrt", EntryPoint="ThrowModuleLoadException", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void ThrowModuleLoadException(string p0, Exception p1);
    [DllImport("xiocrt", EntryPoint="ThrowModuleLoadException", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void ThrowModuleLoadException(string p0);
    [DllImport("xiocrt", EntryPoint="ReportModuleLoadFailure", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void ReportModuleLoadFailure();
    [DllImport("xiocrt", EntryPoint="ThrowNestedModuleLoadException", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void ThrowNestedModuleLoadException(Exception p0, Exception p1);
    [DllImport("xiocrt", EntryPoint="RegisterModuleUninitializer", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern void RegisterModuleUninitializer(EventHandler p0);
    internal static bool IsDllMainReasonSet()
        {
        return __native_dllmain_reason != uint.MaxValue;
        }
    internal static bool IsDllMainProcessAttach()
        {
        return __native_dllmain_reason == 1u;
        }
    internal static bool IsDllMainProcessDetach()
        {
        return __native_dllmain_reason == 0u;
        }
    }
