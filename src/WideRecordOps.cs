/// <summary>
/// Fixed 56-byte sequential native layout. Assign passes both pointers, in order, to
/// Module1.AssignMemoryStream64Reference, and Destroy passes its pointer to
/// Module1.DestroyWideRecord.
/// </summary>
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 56)]
internal struct WideRecordOps
{
	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void Assign(WideRecordOps* a, WideRecordOps* b)
	{
		Module1.AssignMemoryStream64Reference(a, b);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void Destroy(WideRecordOps* a)
	{
		Module1.DestroyWideRecord(a);
	}
}
