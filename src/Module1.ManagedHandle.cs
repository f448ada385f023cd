/*
 * Manages a static lock object, reached through ManagedHandleSlot, with a nesting count in
 * LockDepth. EnterManagedScope creates and stores a fresh object when none exists and counts each
 * entry. ExitManagedScope and ReleaseScope count down and free the handle at zero, so each enter
 * needs one matching exit. LockManaged and its Try forms run Monitor on the stored target. Once a
 * handle exists, the two _initatexit routines set up empty exit lists with room for 32 entries.
 */
using System;
using System.Diagnostics;
using System.Security;
using System.Reflection;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    [DebuggerStepThrough] internal static ValueType GetManagedHandleValue()
        {
        if (ManagedHandleSlot != null)
            {
            var handlePointer = new IntPtr(ManagedHandleSlot);
            // The slot holds a GCHandle in IntPtr form. Converting it back yields the GCHandle
            // itself, boxed as ValueType, not the object the handle refers to.
            return (ValueType)GCHandle.FromIntPtr(handlePointer);
            }
        return null;
        }
    /// <summary>
    /// Clears the slot before StoreManagedHandle stores the new value.
    /// </summary>
    [DebuggerStepThrough] internal static void SetManagedHandleValue(object value)
        {
        ManagedHandleSlot = null;
        StoreManagedHandle(value);
        }
    [DebuggerStepThrough] internal static bool HasManagedHandle()
        {
        return GetManagedHandleTarget() != null;
        }
    [DebuggerStepThrough] internal static void EnterManagedScope()
        {
        if (!HasManagedHandle())
            {
            // The new object becomes the target that LockManaged and UnlockManaged pass to
            // Monitor.
            object value = new object();
            ManagedHandleSlot = null;
            StoreManagedHandle(value);
            // Resetting the count before the increment below makes the first enter leave LockDepth
            // at 1.
            LockDepth = 0;
            }
        LockDepth++;
        }
    /// <summary>
    /// FreeManagedHandle() runs only when the depth returns to zero. An extra exit would drive the
    /// depth negative.
    /// </summary>
    [DebuggerStepThrough] internal static void ExitManagedScope()
        {
        LockDepth--;
        if (LockDepth == 0)
            {
            FreeManagedHandle();
            }
        }
    [DebuggerStepThrough] internal static void LockManaged()
        {
        // A stored target is required, because Monitor.Enter throws ArgumentNullException on null.
        // Call EnterManagedScope first, or use TryLockManaged.
        System.Threading.Monitor.Enter(GetManagedHandleTarget());
        }
    [DebuggerStepThrough] internal static void UnlockManaged()
        {
        System.Threading.Monitor.Exit(GetManagedHandleTarget());
        }
    [DebuggerStepThrough] internal static bool TryLockManaged()
        {
        bool result = false;
        // Without a target, the method returns false and takes no lock.
        if (HasManagedHandle())
            {
            System.Threading.Monitor.Enter(GetManagedHandleTarget());
            result = true;
            }
        return result;
        }
    [DebuggerStepThrough] internal static bool TryUnlockManaged()
        {
        bool result = false;
        if (HasManagedHandle())
            {
            System.Threading.Monitor.Exit(GetManagedHandleTarget());
            result = true;
            }
        return result;
        }
    [DebuggerStepThrough] internal static bool EnsureManagedHandle()
        {
        // This counts as an enter, so each call needs a matching ExitManagedScope or ReleaseScope.
        EnterManagedScope();
        return HasManagedHandle();
        }
    [DebuggerStepThrough] internal static void ReleaseScope()
        {
        // The same count-down as ExitManagedScope: the handle is freed when the depth reaches 0.
        LockDepth--;
        if (LockDepth == 0)
            {
            FreeManagedHandle();
            }
        }
    [DebuggerStepThrough] internal static int _initatexit_m()
        {
        int result = default;
        if (EnsureManagedHandle())
            {
            // 128 bytes spread over 32 entries gives 4 bytes per entry, matching
            // __exit_list_size_m. Begin and end start out equal, which marks the list as empty.
            IntPtr buffer = Marshal.AllocHGlobal(128);
            // The begin pointer is stored only in its _encode_pointer form, and end is copied from
            // that encoded value.
            __onexitbegin_m = (delegate*<void>*)_encode_pointer(buffer.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size_m = 32u;
            result = 1;
            }
        return result;
        }
    [DebuggerStepThrough] internal static int _initatexit_app_domain()
        {
        // Unlike _initatexit_m, this returns 1 whether or not a handle existed and the list was
        // set up.
        if (EnsureManagedHandle())
            {
            IntPtr buffer = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(buffer.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
            }
        return 1;
        }
    [DebuggerStepThrough] internal static ModuleHandle GetCurrentModuleHandle()
        {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
        }
    [DebuggerStepThrough] internal static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
        {
        // The pointer value itself is used as a 32-bit metadata token and resolved in this module.
        // The method's native entry point is then returned as a function pointer.
        RuntimeMethodHandle runtimeMethodHandle = GetCurrentModuleHandle().ResolveMethodHandle((int)(void*)methodToken);
        IntPtr fn = runtimeMethodHandle.GetFunctionPointer();
        return (delegate*<void*>)fn.ToPointer();
        }
    }
