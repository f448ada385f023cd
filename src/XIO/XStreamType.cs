/*
 * Stream kind codes as static readonly uints; NONE is 0 and the others run from 1 to 4.
 */
namespace XIO
{
	public class XStreamType
	{
		public static readonly uint NONE = 0;

		public static readonly uint FILE = 1;

		public static readonly uint Memory = 2;

		public static readonly uint MULT = 3;

		public static readonly uint DEV = 4;
	}
}
