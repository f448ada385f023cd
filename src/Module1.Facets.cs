/*
 * Keeps a singly linked list of registered locale facets and frees it at module exit.
 * RegisterFacet pushes an 8-byte node onto the front of FacetListHead: the next pointer sits at
 * offset 0 and the facet pointer at offset 4. Whenever it registers while the list is empty, it
 * also queues _Fac_tidy_m through _AtModuleExit_m. _Fac_tidy_m takes lock 0, unlinks and frees
 * each node in turn, and releases the lock in a finally block.
 */
using System.Security;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal unsafe partial class Module1
    {
    [DllImport("xiocrt", EntryPoint="ConstructFacet", CallingConvention=CallingConvention.ThisCall, SetLastError=true)]
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe StandardLibrary.locale.facet* ConstructFacet(StandardLibrary.locale.facet* p0);
    [DllImport("xiocrt", EntryPoint="AcquireLock", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern void AcquireLock(int p0);
    [DllImport("xiocrt", EntryPoint="ReleaseLock", CallingConvention=CallingConvention.Cdecl, SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] 
    public static extern void ReleaseLock(int p0);
    /// <summary>
    /// Writes both pointers as 4-byte ints, the same layout RegisterFacet builds inline and
    /// _Fac_tidy_m walks.
    /// </summary>
    internal static StandardLibrary._Fac_node* InitFacNode(StandardLibrary._Fac_node* a, StandardLibrary._Fac_node* _Nextarg, StandardLibrary.locale.facet* _Facptrarg)
        {
        *(int*)a = (int)_Nextarg;
        *(int*)((byte*)a + 4) = (int)_Facptrarg;
        return a;
        }
    internal static void _Fac_tidy_m()
        {
        bool locked = false;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
            {
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
                {
                }
            finally
                {
                // The lock is taken inside a finally block so that an asynchronous abort cannot
                // split the acquire from the setting of locked. The outer finally then releases
                // the lock exactly when it is held.
                AcquireLock(0);
                locked = true;
                }
            StandardLibrary._Fac_node* current;
            while (FacetListHead != null)
                {
                current = FacetListHead;
                // The head moves to the next node before the current node is freed, because the
                // next pointer lives inside the node being deleted.
                FacetListHead = (StandardLibrary._Fac_node*)*(int*)FacetListHead;
                // With bit 0 set, the node's contents are destroyed and its memory is then
                // deleted.
                FreeFacNode(current, 1u);
                }
            }
        finally
            {
            if (locked)
                {
                ReleaseLock(0);
                }
            }
        }
    /// <summary>
    /// Bit 0 of b decides whether the memory is also deleted after DestroyFacNode(a) runs. With 0,
    /// only the node's contents are torn down.
    /// </summary>
    internal static void* FreeFacNode(StandardLibrary._Fac_node* a, uint b)
        {
        DestroyFacNode(a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static void RegisterFacet(StandardLibrary.locale.facet* a)
        {
        if (FacetListHead == null)
            {
            // Cleanup is queued only while the list is empty, so it is queued once per filled
            // list. After _Fac_tidy_m empties the list, the next registration queues it again.
            _AtModuleExit_m(&_Fac_tidy_m);
            }
        // Eight bytes hold the two 4-byte fields, next and facet.
        var node = (StandardLibrary._Fac_node*)@new(8u);
        bool constructed = false;
        StandardLibrary._Fac_node* result;
        try
            {
            // If the allocation returns null, the list head becomes null and the earlier nodes are
            // no longer reachable from FacetListHead.
            if (node != null)
                {
                *(int*)node = (int)FacetListHead;
                *(int*)((byte*)node + 4) = (int)a;
                result = node;
                }
            else
                {
                result = null;
                }
            constructed = true;
            }
        finally
            {
            if (!constructed)
                {
                delete(node);
                }
            }
        FacetListHead = result;
        }
    [SpecialName] internal static StandardLibrary.CopyOps* AssignStateRef(StandardLibrary.CopyOps* a, StandardLibrary.CopyOps* b)
        {
        return a;
        }
    }
