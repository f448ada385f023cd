/*
 * Pointer-based copy helper whose only member passes both pointers, in order, to Module1.CopyPool.
 */
namespace StandardLibrary
{
	[System.Runtime.CompilerServices.NativeCppClass]
	[Microsoft.VisualC.DebugInfoInPDB]
	[Microsoft.VisualC.MiscellaneousBits(64)]
	internal struct PoolOps
	{
		[System.Runtime.CompilerServices.SpecialName]
		public unsafe static void Assign(PoolOps* a, PoolOps* b)
		{
			Module1.CopyPool(a, b);
		}
	}
}
