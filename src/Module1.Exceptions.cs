/*
 * Binds the xiocrt routines that copy and destroy native exception objects, and reads the message
 * text held inside logic_error and runtime_error objects.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    /// <summary>
    /// With ThisCall, p0 is the exception object the native routine works on and p1 is the second
    /// exception.
    /// </summary>
    [DllImport("xiocrt", EntryPoint="CopyException", CallingConvention=CallingConvention.ThisCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe StandardLibrary.exception* CopyException(StandardLibrary.exception* p0, StandardLibrary.exception* p1);
    [DllImport("xiocrt", EntryPoint="DestroyException", CallingConvention=CallingConvention.ThisCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DestroyException(StandardLibrary.exception* p0);
    [SpecialName] internal static StandardLibrary._Container_base_aux* AssignContainerBase(StandardLibrary._Container_base_aux* a, StandardLibrary._Container_base_aux* b)
        {
        return a;
        }
    internal static sbyte* GetLogicErrorWhat(StandardLibrary.logic_error* a)
        {
        // The message is a native basic_string stored 12 bytes into the object and read through
        // GetNativeStringChars. GetRuntimeErrorWhat uses the same offset.
        return GetNativeStringChars((StandardLibrary.basic_string*)((byte*)a + 12));
        }
    internal static sbyte* GetRuntimeErrorWhat(StandardLibrary.runtime_error* a)
        {
        return GetNativeStringChars((StandardLibrary.basic_string*)((byte*)a + 12));
        }
    }
