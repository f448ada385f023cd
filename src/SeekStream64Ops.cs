/// <summary>
/// Fixed 32-byte native layout. XSTREAM64 casts its handle to this type for SeekCur, SearchMax,
/// Position and Length.
/// </summary>
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
internal struct SeekStream64Ops
{
	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void Assign(SeekStream64Ops* a, SeekStream64Ops* b)
	{
		Module1.AssignPlainStream64(a, b);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void Destroy(SeekStream64Ops* a)
	{
		// The pointer is recast to the base stream type because DestroyStream takes that type, and
		// SeekStreamOps does the same.
		Module1.DestroyStream((XSTREAMBASE*)a);
	}
}
