using System;
using System.Diagnostics;
using System.Security;
using System.Runtime;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    /// <summary>
    /// Startup runs when IsDllMainProcessAttach() holds and StartupRan is still false. It also
    /// runs when IsVcclritReasonSet() holds, NativeStarted is false and native startup is still
    /// uninitialized.
    /// </summary>
    internal static bool ShouldRunStartup()
        {
        return IsDllMainProcessAttach() && !StartupRan || IsVcclritReasonSet() && !NativeStarted && __native_startup_state == __enative_startup_state.__uninitialized;
        }
    internal static bool IsInitialized()
        {
        return ModuleInitialized;
        }
    /// <summary>
    /// The Reset* and Clear* helpers below return the shutdown bookkeeping to its idle values. This
    /// lets a later load start from a known state.
    /// </summary>
    internal static void ResetExitRegistered()
        {
        ExitRegistered = 0;
        }
    internal static void ResetExitGuard()
        {
        ExitGuard = 0;
        }
    internal static void ClearProcessExitPending()
        {
        ProcessExitPending = false;
        }
    internal static void ResetUnloadProgress()
        {
        UnloadProgress = CrtImplementationDetails.Progress.State.NotInUse;
        }
    internal static void ResetShutdownProgress()
        {
        ShutdownProgress = CrtImplementationDetails.Progress.State.NotInUse;
        }
    internal static void ResetThreadProgress()
        {
        ThreadProgress = CrtImplementationDetails.Progress.State.NotInUse;
        }
    internal static void ResetInitProgress()
        {
        InitProgress = CrtImplementationDetails.Progress.State.NotInUse;
        }
    /// <summary>
    /// Stores the failure text in the handle slot before calling InitializeDefaultDomain(). Any
    /// load-exception path that reads the slot then reports this text.
    /// </summary>
    internal static void ReportAppDomainInitFailure(CrtImplementationDetails.LanguageSupport* a)
        {
        SetHandleMessage((GcHandleSlot*)a, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultDomain();
        }
    /// <summary>
    /// Records the failure text first, so a throw during uninitializer registration is reported
    /// with it. Then registers OnAppDomainUnload.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReportUnloadRegistrationFailure(CrtImplementationDetails.LanguageSupport* a)
        {
        SetHandleMessage((GcHandleSlot*)a, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(OnAppDomainUnload);
        }
    }
