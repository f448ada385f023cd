namespace CrtImplementationDetails
{
	/// <summary>
	/// Start-up and exit bookkeeping types of the module.
	/// </summary>
	internal class Progress
	{
		internal enum State
		{
			NotInUse
		}
	}

	/// <summary>
	/// Start-up context: holds the GC handle of the failure text in its first 4 bytes.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
	internal struct LanguageSupport
	{
	}

	/// <summary>
	/// Marks this module, for its module handle.
	/// </summary>
	internal class ThisModule
	{
	}
}
