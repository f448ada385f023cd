/*
 * Open flags for device and multi-file streams. Little is 0, meaning Big is absent.
 */
namespace XIO
{
	[System.Flags]
	public enum XIOFlags : byte
	{
		Writable = 2,

		Big = 1,

		Little = 0
	}
}
