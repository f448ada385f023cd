/*
 * Registers a function to run at module exit through _atexit_m_appdomain and calls abort when that
 * call returns nonzero, so a failed registration ends the process instead of going unnoticed.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    [DllImport("xiocrt", EntryPoint="abort", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern void abort(); 
    internal static void _AtModuleExit_m(delegate*<void> pf)
        {
        if (_atexit_m_appdomain(pf) != 0)
            {
            abort();
            }
        }
    }
