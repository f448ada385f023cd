/*
 * Binds xiocrt routines that copy, destroy and read native basic_string objects. Each uses
 * ThisCall, so the first pointer is the string acted on. GetLogicErrorWhat and GetRuntimeErrorWhat
 * use GetNativeStringChars to read the message string inside an exception.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    [DllImport("xiocrt", EntryPoint="CopyNativeString", CallingConvention=CallingConvention.ThisCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe StandardLibrary.basic_string* CopyNativeString(StandardLibrary.basic_string* p0, StandardLibrary.basic_string* p1);
    [DllImport("xiocrt", EntryPoint="DestroyNativeString", CallingConvention=CallingConvention.ThisCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DestroyNativeString(StandardLibrary.basic_string* p0);
    /// <summary>
    /// Returns a narrow sbyte pointer, which the exception message accessors pass straight back to
    /// their callers.
    /// </summary>
    [DllImport("xiocrt", EntryPoint="GetNativeStringChars", CallingConvention=CallingConvention.ThisCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe sbyte* GetNativeStringChars(StandardLibrary.basic_string* p0);
    }
