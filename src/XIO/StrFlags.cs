/*
 * Byte flags for strings. BigEndian (6) also sets LittleEndian's bit 4.
 */
namespace XIO
{
	[System.Flags]
	public enum StrFlags : byte
	{
		NoTerminate = 8,

		Unicode = 1,

		ANSI = 0,

		BigEndian = 6,

		LittleEndian = 4
	}
}
