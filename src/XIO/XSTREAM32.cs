/*
 * Adds 32-bit positioning to XSTREAMBASE. Each member calls its Module1 helper only when ioHandle
 * is non-null, casting the handle to STREAM32 for absolute seeks and to SeekStreamOps for the
 * rest. Without a native object the seeks do nothing, SearchMax and Length give 0, and Position
 * gives uint.MaxValue.
 */
namespace XIO
{
	[System.Diagnostics.DebuggerStepThrough]
	unsafe public class XSTREAM32 : XSTREAMBASE
	{
		public void SeekSet(uint pos)
		{
			global::XSTREAMBASE* io = ioHandle;
			if (io != null) Module1.SeekSet32((STREAM32*)io, pos);
		}

		public void SeekEnd(uint pos)
		{
			global::XSTREAMBASE* io = ioHandle;
			if (io != null) Module1.SeekEnd32((STREAM32*)io, pos);
		}

		/// <summary>
		/// The offset is signed, so it accepts negative values, unlike SeekSet and SeekEnd.
		/// </summary>
		public void SeekCur(long pos)
		{
			global::XSTREAMBASE* io = ioHandle;
			if (io != null) Module1.SeekCur32((SeekStreamOps*)io, pos);
		}

		public uint SearchMax(uint dataLen)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.SearchMax32((SeekStreamOps*)io, dataLen) : (uint)0;
			}
		}

		public uint Position
		{
			get
			{
				unsafe
				{
					global::XSTREAMBASE* io = ioHandle;
					return io != null ? Module1.GetPosition32((SeekStreamOps*)io) : uint.MaxValue;
				}
			}
		}

		public uint Length
		{
			get
			{
				unsafe
				{
					global::XSTREAMBASE* io = ioHandle;
					return io != null ? Module1.GetExtent32((SeekStreamOps*)io) : (uint)0;
				}
			}
		}
	}
}
