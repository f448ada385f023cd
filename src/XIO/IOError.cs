/*
 * Error codes as static readonly bytes, to compare with XSTREAMBASE.LastError. Because they are
 * readonly fields rather than const, they cannot serve as switch case labels.
 */
namespace XIO
{
	public class IOError
	{
		public static readonly byte NoErr = 0;

		public static readonly byte Param = 1;

		public static readonly byte Invalid = 2;

		public static readonly byte Memory = 3;

		public static readonly byte EndOfFile = 4;

		public static readonly byte Write = 5;

		public static readonly byte Unknown = 6;

		public static readonly byte ObjRef = 7;

		public static readonly byte WChar = 8;

		public static readonly byte ImgFile = 9;

		public static readonly byte ImgAlloc = 10;
	}
}
