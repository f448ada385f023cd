/// <summary>
/// Same 36-byte size as RecordOps, but Assign calls Module1.AssignReader64 and Destroy calls
/// Module1.DestroyRecordRef, so the two types go to different helpers.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct RecordRefOps
{
	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void Assign(RecordRefOps* a, RecordRefOps* b)
	{
		Module1.AssignReader64(a, b);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void Destroy(RecordRefOps* a)
	{
		Module1.DestroyRecordRef(a);
	}
}
