namespace XIO
{
	unsafe public sealed partial class MemoryStream
	{
		/// <summary>
		/// Opens the native stream over arr[idx .. idx+len), len clamped to what arr holds from idx.
		/// With Copy the stream owns a copy (flag bit 1); otherwise arr is pinned in _hndl and used
		/// in place. Nothing is allocated when arr is null or idx lies outside it.
		/// </summary>
		private void _init(ref byte[] arr, ulong idx, ulong len, XMemoryMode Flags)
		{
			if (!Module1.IndexWithin(arr, idx)) throw new System.ArgumentException("arr is null or idx lies outside it.", nameof(idx));
			len = System.Math.Min(len, (ulong)arr.LongLength - idx);
			global::XSTREAMBASE* io = Module1.CreateStream((uint)sizeof(WideRecordOps), XStreamType.Memory, (byte)Flags);
			byte* buff;
			if ((Flags & XMemoryMode.Copy) != 0)
			{
				buff = (byte*)Module1.malloc((uint)len);
				System.Runtime.InteropServices.Marshal.Copy(arr, (int)idx, (System.IntPtr)buff, (int)len);
			}
			else
			{
				_hndl = System.Runtime.InteropServices.GCHandle.Alloc(arr, System.Runtime.InteropServices.GCHandleType.Pinned);
				buff = (byte*)_hndl.AddrOfPinnedObject() + idx;
			}

			*(byte**)((byte*)io + 32) = buff;
			*(ulong*)((byte*)io + 40) = len;
			ioHandle = io;
		}
	}
}
