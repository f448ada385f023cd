/*
 * Adds 64-bit positioning to XSTREAMBASE. Each member calls its Module1 helper only when ioHandle
 * is non-null, casting the handle to STREAM64 for absolute seeks and to SeekStream64Ops for the
 * rest. Without a native object the seeks do nothing, SearchMax and Length give 0, and Position
 * gives ulong.MaxValue.
 */
namespace XIO
{
	[System.Diagnostics.DebuggerStepThrough]
	unsafe public class XSTREAM64 : XSTREAMBASE
	{
		public void SeekSet(ulong pos)
		{
			global::XSTREAMBASE* io = ioHandle;
			if (io != null) Module1.SeekSet64((STREAM64*)io, pos);
		}

		public void SeekEnd(ulong pos)
		{
			global::XSTREAMBASE* io = ioHandle;
			if (io != null) Module1.SeekEnd64((STREAM64*)io, pos);
		}

		/// <summary>
		/// The offset is signed, so it accepts negative values, unlike SeekSet and SeekEnd.
		/// </summary>
		public void SeekCur(long pos)
		{
			global::XSTREAMBASE* io = ioHandle;
			if (io != null) Module1.SeekCur64((SeekStream64Ops*)io, pos);
		}

		public ulong SearchMax(ulong dataLen)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.SearchMax64((SeekStream64Ops*)io, dataLen) : (ulong)0;
			}
		}

		public ulong Position
		{
			get
			{
				unsafe
				{
					global::XSTREAMBASE* io = ioHandle;
					return io != null ? Module1.GetPosition64((SeekStream64Ops*)io) : ulong.MaxValue;
				}
			}
		}

		public ulong Length
		{
			get
			{
				unsafe
				{
					global::XSTREAMBASE* io = ioHandle;
					return io != null ? Module1.GetExtent64((SeekStream64Ops*)io) : (ulong)0;
				}
			}
		}
	}
}
