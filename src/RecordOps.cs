/// <summary>
/// Fixed 36-byte sequential native layout. Assign passes both pointers, in order, to
/// Module1.AssignReader32, and Destroy passes its pointer to Module1.DestroyRecord.
/// </summary>
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
internal struct RecordOps
{
	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void Assign(RecordOps* a, RecordOps* b)
	{
		Module1.AssignReader32(a, b);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void Destroy(RecordOps* a)
	{
		Module1.DestroyRecord(a);
	}
}
