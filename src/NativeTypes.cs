/// <summary>
/// Native base of every stream: 0 kind (XIO.XStreamType), 4 flag byte (bit 0 big-endian default,
/// bit 1 writable or, for memory, owned buffer, high nibble last IOError), 8..32 critical section.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
public struct XSTREAMBASE
{
}
/// <summary>
/// Seek stream: the base only.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
internal struct STREAM32
{
}
/// <summary>
/// Seek stream: the base only.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
internal struct STREAM64
{
}
/// <summary>
/// Reader tied to another stream, whose pointer is at 32.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
internal struct TEATHER32
{
}
/// <summary>
/// Reader tied to another stream, whose pointer is at 32.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
internal struct TEATHER64
{
}
/// <summary>
/// Base plus a handle at 32.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
internal struct FileStream32
{
}
/// <summary>
/// Base plus a handle at 32.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
internal struct FileStream64
{
}
/// <summary>
/// Base plus a handle at 32.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
internal struct Writer32
{
}
/// <summary>
/// Base plus a handle at 32.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
internal struct Writer64
{
}
/// <summary>
/// Base plus a handle at 32.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
internal struct Sink32
{
}
/// <summary>
/// Base plus a handle at 32.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
internal struct Sink64
{
}
/// <summary>
/// Base plus a handle at 32.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
internal struct Buffered64
{
}
/// <summary>
/// 32-bit memory stream: 32 buffer, 36 position, 40 size.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 44)]
internal struct MemoryStream
{
}
/// <summary>
/// 64-bit memory stream: 32 buffer (a full pointer), 40 length, 48 position.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 56)]
internal struct MemoryStreamX
{
}
/// <summary>
/// File stream: 32 C runtime stream, 36 path (narrow for A, wide for W).
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
internal struct FileStreamBase
{
}
/// <summary>
/// File stream: 32 C runtime stream, 36 path (narrow for A, wide for W).
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
internal struct FileStreamA
{
}
/// <summary>
/// File stream: 32 C runtime stream, 36 path (narrow for A, wide for W).
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
internal struct FileStreamW
{
}
/// <summary>
/// Part files read as one stream: 32 open part, 36 its index, 40 partition size, 48 file count,
/// 56 length, 64 position, 72 path of the first part.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 76)]
internal struct MultiFileStreamBase
{
}
/// <summary>
/// Part files read as one stream: 32 open part, 36 its index, 40 partition size, 48 file count,
/// 56 length, 64 position, 72 path of the first part.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 76)]
internal struct MultiFileStreamA
{
}
/// <summary>
/// Part files read as one stream: 32 open part, 36 its index, 40 partition size, 48 file count,
/// 56 length, 64 position, 72 path of the first part.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 76)]
internal struct MultiFileStreamW
{
}
/// <summary>
/// Raw disk: 32 handle, 36 sector size, 40 length, 48 sector buffer, 52 narrow path.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 56)]
internal struct DeviceStream
{
}
/// <summary>
/// Win32 critical section.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
internal struct _RTL_CRITICAL_SECTION
{
}
/// <summary>
/// Win32 64-bit integer, passed by value. Its one field gives it an integer's place in every
/// calling convention.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
internal struct _LARGE_INTEGER
{
	internal long QuadPart;
}
/// <summary>
/// Holds a GC handle in its first 4 bytes.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
internal struct GcHandleSlot
{
}
/// <summary>
/// Opaque C runtime or Win32 type.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct _iobuf
{
}
/// <summary>
/// Opaque C runtime or Win32 type.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct _OVERLAPPED
{
}
/// <summary>
/// Opaque C runtime or Win32 type.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct _SECURITY_ATTRIBUTES
{
}
/// <summary>
/// Opaque C runtime or Win32 type.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct _EXCEPTION_POINTERS
{
}
