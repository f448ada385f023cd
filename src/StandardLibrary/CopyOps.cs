/*
 * Pointer-based copy helper whose Assign passes both pointers, in order, to
 * Module1.AssignStateRef.
 */
namespace StandardLibrary
{
	[System.Runtime.CompilerServices.NativeCppClass]
	[Microsoft.VisualC.MiscellaneousBits(64)]
	[Microsoft.VisualC.DebugInfoInPDB]
	internal struct CopyOps
	{
		[System.Runtime.CompilerServices.SpecialName]
		public unsafe static void Assign(CopyOps* a, CopyOps* b)
		{
			Module1.AssignStateRef(a, b);
		}
	}
}
