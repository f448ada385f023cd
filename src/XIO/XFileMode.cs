/*
 * File open flags. OpenR and Little are 0, so HasFlag on either always returns true.
 */
namespace XIO
{
	[System.Flags]
	public enum XFileMode : byte
	{
		SCreate = 6, // OpenRW | 4

		OpenRW = 2,

		OpenR = 0,

		Little = 0,

		Big = 1,

		Create = 4
	}
}
