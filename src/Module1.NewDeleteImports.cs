/*
 * Binds the native single-object allocate and free routines and the array free routine from
 * xiocrt. The stream and facet code frees objects with delete when bit 0 of the delete argument is
 * set. It frees path and buffer arrays with DeleteArray.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    [DllImport("xiocrt", EntryPoint="new", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe void* @new(uint p0);
    [DllImport("xiocrt", EntryPoint="delete", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]  
    public static extern unsafe void delete(void* p0);
    [DllImport("xiocrt", EntryPoint="DeleteArray", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern unsafe void DeleteArray(void* p0);
    }
