namespace XIO
{
	unsafe public partial class XSTREAMBASE
	{
		/// <summary>
		/// Deletes the native object through the destructor of its kind. Later calls find no object
		/// and do nothing.
		/// </summary>
		private void ReleaseNative()
		{
			global::XSTREAMBASE* io = ioHandle;
			if (io != null) Module1.DeleteStream(io);
			ioHandle = null;
		}
	}
}
