using System;
using System.Security;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    /// <summary>
    /// Start-up state. NativeStarted: the native part was started for this domain;
    /// CRuntimeStarted: the C runtime was started and needs _cexit; LanguageSupportLoads: how many
    /// loads hold the language support. Nothing on the public surface starts it.
    /// </summary>
    internal static bool StartupRan;
    internal static bool ModuleInitialized;
    internal static bool NativeStarted;
    internal static bool CRuntimeStarted;
    internal static int LanguageSupportLoads;
    /// <summary>
    /// Head of the facet list that _Fac_tidy_m frees.
    /// </summary>
    internal static StandardLibrary._Fac_node* FacetListHead;
    /// <summary>
    /// The module's exit list: encoded begin and end, and its room in 4-byte entries.
    /// </summary>
    internal static delegate*<void>* __onexitbegin_m;
    internal static delegate*<void>* __onexitend_m;
    internal static uint __exit_list_size_m;
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    internal enum __enative_startup_state
        {
        __uninitialized,
        __initialized
        }
    /// <summary>
    /// Starts the native part for the default domain, once.
    /// </summary>
    internal static void InitializeDefaultDomain()
        {
        if (__native_startup_state == __enative_startup_state.__uninitialized)
            {
            __native_startup_state = __enative_startup_state.__initialized;
            CRuntimeStarted = true;
            }
        NativeStarted = true;
        }
    /// <summary>
    /// The start-up steps, each recording its failure text before it runs.
    /// </summary>
    internal static void RunStartup(CrtImplementationDetails.LanguageSupport* a)
        {
        if (ShouldRunStartup())
            {
            StartupRan = true;
            }
        ReportAppDomainInitFailure(a);
        _initatexit_m();
        _initatexit_app_domain();
        ReportUnloadRegistrationFailure(a);
        ExitRegistered = 1;
        ModuleInitialized = true;
        }
    /// <summary>
    /// A facet node owns the facet at its offset 4.
    /// </summary>
    internal static void DestroyFacNode(StandardLibrary._Fac_node* a)
        {
        delete((void*)*(int*)((byte*)a + 4));
        }
    /// <summary>
    /// The managed handle lives in ManagedHandleSlot.
    /// </summary>
    internal static void StoreManagedHandle(object value)
        {
        ManagedHandleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
        }
    internal static object GetManagedHandleTarget()
        {
        return ManagedHandleSlot != null ? GCHandle.FromIntPtr(new IntPtr(ManagedHandleSlot)).Target : null;
        }
    internal static void FreeManagedHandle()
        {
        if (ManagedHandleSlot != null)
            {
            GCHandle.FromIntPtr(new IntPtr(ManagedHandleSlot)).Free();
            ManagedHandleSlot = null;
            }
        }
    /// <summary>
    /// Adds pf to the domain's exit list, doubling the list when it is full. 0 on success.
    /// </summary>
    internal static int _atexit_m_appdomain(delegate*<void> pf)
        {
        if (__onexitbegin_app_domain == null)
            {
            return -1;
            }
        var begin = (delegate*<void>*)_decode_pointer(__onexitbegin_app_domain);
        var end = (delegate*<void>*)_decode_pointer(__onexitend_app_domain);
        if ((uint)((end - begin + 1) * sizeof(delegate*<void>)) > __exit_list_size_app_domain * 4u)
            {
            long used = end - begin;
            __exit_list_size_app_domain *= 2u;
            begin = (delegate*<void>*)Marshal.ReAllocHGlobal((IntPtr)begin, (IntPtr)(__exit_list_size_app_domain * 4u)).ToPointer();
            end = begin + used;
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(begin);
            }
        *end = pf;
        __onexitend_app_domain = (delegate*<void>*)_encode_pointer(end + 1);
        return 0;
        }
    /// <summary>
    /// Runs an exit list last-in first-out and frees it.
    /// </summary>
    internal static void RunExitList(ref delegate*<void>* begin, ref delegate*<void>* end)
        {
        if (begin != null)
            {
            var first = (delegate*<void>*)_decode_pointer(begin);
            for (var p = (delegate*<void>*)_decode_pointer(end); p > first;)
                {
                (*--p)();
                }
            Marshal.FreeHGlobal((IntPtr)first);
            begin = null;
            end = null;
            }
        }
    internal static void _app_exit_callback()
        {
        RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);
        }
    internal static void _exit_callback()
        {
        RunExitList(ref __onexitbegin_m, ref __onexitend_m);
        }
    }
