/// <summary>
/// Fixed 32-byte native layout that XSTREAM32 casts its handle to for SeekCur, SearchMax, Position
/// and Length. Assign calls Module1.AssignPlainStream32, and Destroy shares DestroyStream with
/// SeekStream64Ops.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct SeekStreamOps
{
	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void Assign(SeekStreamOps* a, SeekStreamOps* b)
	{
		Module1.AssignPlainStream32(a, b);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void Destroy(SeekStreamOps* a)
	{
		Module1.DestroyStream((XSTREAMBASE*)a);
	}
}
