namespace XIO
{
	[System.Diagnostics.DebuggerStepThrough]
	unsafe public sealed partial class MemoryStream : XSTREAM64
	{
		/// <summary>
		/// Managed handle that is freed in Close.
		/// </summary>
		private System.Runtime.InteropServices.GCHandle _hndl;

		/// <summary>
		/// If _init throws, the native side is released before the exception leaves the
		/// constructor, so a half-built stream holds no native state.
		/// </summary>
		public MemoryStream(byte[] arr, ulong idx, ulong len, XMemoryMode Flags)
		{
			var initialized = false;
			try {
				_init(ref arr, idx, len, Flags);
				initialized = true;
			} finally {
				if (!initialized) base.Dispose(true);
			}
		}

		public MemoryStream(byte[] arr, ulong idx, ulong len)
		{
			var initialized = false;
			try {
				_init(ref arr, idx, len, XMemoryMode.Little);
				initialized = true;
			} finally {
				if (!initialized) base.Dispose(true);
			}
		}

		/// <summary>
		/// Starts at index 0 of the array.
		/// </summary>
		public MemoryStream(byte[] arr, ulong len, XMemoryMode Flags)
		{
			var initialized = false;
			try {
				_init(ref arr, 0, len, Flags);
				initialized = true;
			} finally {
				if (!initialized) base.Dispose(true);
			}
		}

		private void ReleaseStream()
		{
			Close();
		}

		/// <summary>
		/// The native stream is closed before the handle is freed, so the native side is finished
		/// with the buffer first. The native close clears its buffer slot and the handle is freed
		/// only while IsAllocated, so repeated calls are harmless.
		/// </summary>
		override public void Close()
		{
			global::XSTREAMBASE* io = ioHandle;
			if (io != null) Module1.CloseStream(io);

			if (_hndl.IsAllocated) _hndl.Free();
		}

		/// <summary>
		/// Length clamped to 32 bits. Example: an extent of 5,000,000,000 gives uint.MaxValue
		/// (4,294,967,295).
		/// </summary>
		public uint IntLength
		{
			get
			{
				global::XSTREAMBASE* io = ioHandle;
				if (io == null) return (uint)0;

				if (Module1.GetExtent64((SeekStream64Ops*)io) >= uint.MaxValue)
				{
					return uint.MaxValue;
				}
				else return (uint)Module1.GetExtent64((SeekStream64Ops*)io);
			}
		}

		/// <summary>
		/// On explicit disposal the base cleanup runs even if closing throws.
		/// </summary>
		override protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool a)
		{
			if (a)
			{
				try {
					ReleaseStream();
				} finally {
					base.Dispose(true);
				}

			} else base.Dispose(false);
		}
	}
}
