using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    /// <summary>
    /// ThisCall imports on the native string object passed first.
    /// </summary>
    [DllImport("xiocrt", EntryPoint="CopyNativeString", CallingConvention=CallingConvention.ThisCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe StandardLibrary.ad* CopyNativeString(StandardLibrary.ad* p0, StandardLibrary.ad* p1);
    [DllImport("xiocrt", EntryPoint="DestroyNativeString", CallingConvention=CallingConvention.ThisCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DestroyNativeString(StandardLibrary.ad* p0);
    [DllImport("xiocrt", EntryPoint="GetNativeStringChars", CallingConvention=CallingConvention.ThisCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe sbyte* GetNativeStringChars(StandardLibrary.ad* p0);
    }
