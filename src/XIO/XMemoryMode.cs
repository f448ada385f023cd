/*
 * Memory stream flags. Big and Copy are separate bits, and Little, the default, is zero.
 */
namespace XIO
{
	[System.Flags]
	public enum XMemoryMode : byte
	{
		Little = 0,

		Big = 1,

		Copy = 2
	}
}
