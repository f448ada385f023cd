/// <summary>
/// Fixed 44-byte sequential native layout with two static pointer helpers: Assign passes both
/// pointers, in order, to Module1.AssignMemoryStream32Reference, and Destroy passes its one pointer
/// to Module1.DestroyLargeRecord.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 44)]
internal struct LargeRecordOps
{
	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void Assign(LargeRecordOps* a, LargeRecordOps* b)
	{
		Module1.AssignMemoryStream32Reference(a, b);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void Destroy(LargeRecordOps* a)
	{
		Module1.DestroyLargeRecord(a);
	}
}
