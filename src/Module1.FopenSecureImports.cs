/*
 * Binds the narrow and wide fopen_s variants from xiocrt. Each one writes the opened _iobuf
 * pointer through its first argument and returns an int status rather than the stream.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    [DllImport("xiocrt", EntryPoint="fopen_s", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int fopen_s(_iobuf** p0, sbyte* p1, sbyte* p2);
    [DllImport("xiocrt", EntryPoint="_wfopen_s", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe int _wfopen_s(_iobuf** p0, char* p1, char* p2);
    }
