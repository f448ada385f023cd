using System;
using System.Diagnostics;
using System.Security;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    internal static void RunAppExitCallback()
        {
        _app_exit_callback();
        }
    /// <summary>
    /// Runs the exit callback and clears StartupRan. If CRuntimeStarted is set, it runs the C
    /// runtime exit and resets native startup state, so a later load can initialize again. The
    /// cookie is ignored, and the method always returns 0.
    /// </summary>
    internal static int ShutdownRuntime(void* cookie)
        {
        _exit_callback();
        StartupRan = false;
        if (CRuntimeStarted)
            {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            CRuntimeStarted = false;
            }
        NativeStarted = false;
        return 0;
        }
    /// <summary>
    /// Runs at most once per domain. ExitRegistered must be set, and the Interlocked exchange on
    /// ExitGuard lets only the first caller through. The caller that drops LanguageSupportLoads to
    /// zero also runs ShutdownRuntime after the exit callback.
    /// </summary>
    [PrePrepareMethod, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnAppDomainUnload(
    object source,
    EventArgs arguments
    )
        {
        if (ExitRegistered != 0 && System.Threading.Interlocked.Exchange(ref ExitGuard, 1) == 0)
            {
            // The decrement is taken before the callback, so only the caller that brings the count
            // to zero runs ShutdownRuntime.
            bool lastLoad = System.Threading.Interlocked.Decrement(ref LanguageSupportLoads) == 0;
            _app_exit_callback();
            if (lastLoad)
                {
                ShutdownRuntime(null);
                }
            }
        }
    /// <summary>
    /// Undoes the reference taken in LoadLanguageSupport. Any exception thrown during cleanup is
    /// wrapped together with the original load failure, so neither is lost.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough] internal static void CleanupAfterLoadFailure(CrtImplementationDetails.LanguageSupport* a, Exception innerException)
        {
        try
            {
            bool lastLoad = System.Threading.Interlocked.Decrement(ref LanguageSupportLoads) == 0;
            RunAppExitCallback();
            if (lastLoad)
                {
                ShutdownRuntime(null);
                }
            }
        catch (System.Exception exception)
            {
            ThrowNestedModuleLoadException(innerException, exception);
            }
        }
    /// <summary>
    /// Sets the default failure text, takes a reference on LanguageSupportLoads, then runs
    /// RunStartup(a). On failure, cleanup runs only if the reference was taken. The stored message
    /// is then rethrown as a module load exception.
    /// </summary>
    [DebuggerStepThrough] [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void LoadLanguageSupport(CrtImplementationDetails.LanguageSupport* a)
        {
        bool referenceTaken = false;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
            {
            SetHandleMessage((GcHandleSlot*)a, "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
                {
                }
            finally
                {
                System.Threading.Interlocked.Increment(ref LanguageSupportLoads);
                referenceTaken = true;
                }
            RunStartup(a);
            }
        catch (System.Exception exception)
            {
            if (referenceTaken)
                {
                CleanupAfterLoadFailure(a, exception);
                }
            string message = GetHandleMessage((GcHandleSlot*)a);
            ThrowModuleLoadException(message, exception);
            }
        }
    /// <summary>
    /// Allocates a GC handle into the context slot. DetachContext must later free it.
    /// </summary>
    internal static CrtImplementationDetails.LanguageSupport* AttachContext(CrtImplementationDetails.LanguageSupport* a)
        {
        AllocGcHandle((GcHandleSlot*)a);
        return a;
        }
    internal static void DetachContext(CrtImplementationDetails.LanguageSupport* a)
        {
        FreeGcHandle((GcHandleSlot*)a);
        }
    /// <summary>
    /// Allocates an empty normal handle and stores it in the first 4 bytes of the slot. The slot
    /// holds 32 bits, so the handle value is kept as an int.
    /// </summary>
    [DebuggerStepThrough] internal static GcHandleSlot* AllocGcHandle(GcHandleSlot* a)
        {
        GCHandle handle = GCHandle.Alloc(null);
        var handlePointer = (IntPtr)handle;
        *(int*)a = (int)handlePointer.ToPointer();
        return a;
        }
    /// <summary>
    /// Frees the handle and zeroes the slot. The slot must hold a live handle from AllocGcHandle,
    /// and it must not be freed twice.
    /// </summary>
    [DebuggerStepThrough] internal static void FreeGcHandle(GcHandleSlot* a)
        {
        var handlePointer = new IntPtr(*(int*)a);
        GCHandle handle = (GCHandle)handlePointer;
        handle.Free();
        *(int*)a = 0;
        }
    /// <summary>
    /// Replaces the handle's target with the message. The handle must already have been allocated.
    /// </summary>
    [DebuggerStepThrough] internal static GcHandleSlot* SetHandleMessage(GcHandleSlot* a, string MessageString)
        {
        var handlePointer = new IntPtr(*(int*)a);
        GCHandle handle = (GCHandle)handlePointer;
        handle.Target = MessageString;
        return a;
        }
    /// <summary>
    /// Returns the current target as a string. This is null if no message was set.
    /// </summary>
    internal static string GetHandleMessage(GcHandleSlot* a)
        {
        var handlePointer = new IntPtr(*(int*)a);
        GCHandle handle = (GCHandle)handlePointer;
        return (string)handle.Target;
        }
    }
