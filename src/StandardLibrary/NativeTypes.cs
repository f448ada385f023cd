namespace StandardLibrary
{
	/// <summary>
	/// Opaque C++ standard library type.
	/// </summary>
	[Microsoft.VisualC.MiscellaneousBits(64)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[Microsoft.VisualC.DebugInfoInPDB]
	internal struct exception
	{
	}
	/// <summary>
	/// Opaque C++ standard library type.
	/// </summary>
	[Microsoft.VisualC.MiscellaneousBits(64)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[Microsoft.VisualC.DebugInfoInPDB]
	internal struct basic_string
	{
	}
	/// <summary>
	/// Opaque C++ standard library type.
	/// </summary>
	[Microsoft.VisualC.MiscellaneousBits(64)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[Microsoft.VisualC.DebugInfoInPDB]
	internal struct logic_error
	{
	}
	/// <summary>
	/// Opaque C++ standard library type.
	/// </summary>
	[Microsoft.VisualC.MiscellaneousBits(64)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[Microsoft.VisualC.DebugInfoInPDB]
	internal struct runtime_error
	{
	}
	/// <summary>
	/// Opaque C++ standard library type.
	/// </summary>
	[Microsoft.VisualC.MiscellaneousBits(64)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[Microsoft.VisualC.DebugInfoInPDB]
	internal struct nothrow_t
	{
	}
	/// <summary>
	/// Opaque C++ standard library type.
	/// </summary>
	[Microsoft.VisualC.MiscellaneousBits(64)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[Microsoft.VisualC.DebugInfoInPDB]
	internal struct _Container_base_aux
	{
	}
	/// <summary>
	/// Node of the facet list: the next node at 0, the facet at 4.
	/// </summary>
	[Microsoft.VisualC.MiscellaneousBits(64)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[Microsoft.VisualC.DebugInfoInPDB]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
	internal struct _Fac_node
	{
	}
	/// <summary>
	/// Opaque C++ locale; only its facet type is used.
	/// </summary>
	internal struct locale
	{
		/// <summary>
		/// Opaque locale facet.
		/// </summary>
		[Microsoft.VisualC.MiscellaneousBits(64)]
		[System.Runtime.CompilerServices.NativeCppClass]
		[Microsoft.VisualC.DebugInfoInPDB]
		internal struct facet
		{
		}
	}
}
