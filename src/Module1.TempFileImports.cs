/*
 * Binds xiocrt's sleep call, the wide file delete that DeleteFile forwards to, and the narrow and
 * wide temporary-name generators. The name generators take a buffer and its size as a 32-bit count
 * and return an int status. DeleteFileW returns an int that DeleteFile passes back unchanged.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    [DllImport("xiocrt", EntryPoint="Sleep", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void Sleep(uint p0);
    [DllImport("xiocrt", EntryPoint="DeleteFileW", CallingConvention=CallingConvention.StdCall, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int DeleteFileW(char* p0);
    [DllImport("xiocrt", EntryPoint="tmpnam_s", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe int tmpnam_s(sbyte* p0, uint p1);
    [DllImport("xiocrt", EntryPoint="_wtmpnam_s", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe int _wtmpnam_s(char* p0, uint p1);
    }
