namespace XIO
{
	[System.Diagnostics.DebuggerStepThrough]
	unsafe public sealed class MultiFileStream : XSTREAM64
	{
		/// <summary>
		/// FileName is the first part and ends in digits; the next parts count that number up in the
		/// same width for as long as such files exist.
		/// </summary>
		public MultiFileStream(string FileName, XIOFlags Flags)
		{
			ioHandle = (global::XSTREAMBASE*)Module1.OpenMultiFileStreamW(FileName, Flags);
		}

		/// <summary>
		/// For this stream type the name pointer sits in the 19th 32-bit slot, not the 10th.
		/// </summary>
		public string Name
		{
			get
			{
				global::XSTREAMBASE* io = ioHandle;
				if (io != null)
				{
					unsafe
					{
						return new string((char*)(*((uint*)io + 18)));
					}
				}
				else return null;
			}
		}

		public string ShortName
		{
			get
			{
				global::XSTREAMBASE* io = ioHandle;
				if (io != null)
				{
					unsafe
					{
						return new string(Module1.GetFileNameW((char*)*((uint*)io + 18)));
					}
				}
				else return null;
			}
		}

		public string FileExt
		{
			get
			{
				global::XSTREAMBASE* io = ioHandle;
				if (io != null)
				{
					unsafe
					{
						return new string(Module1.GetFileExtW((char*)*((uint*)io + 18)));
					}
				}
				else return null;
			}
		}

		/// <summary>
		/// Keeps only the first len characters of the full name, as measured by the native
		/// path-length helper.
		/// </summary>
		public string FilePath
		{
			get
			{
				global::XSTREAMBASE* io = ioHandle;
				if (io == null) return null;
				var path = (char*)*((uint*)io + 18);

				var len = Module1.GetFilePathLenW(path);
				return new string(path, 0, (int)len);
			}
		}

		/// <summary>
		/// Reads the 64-bit value that the native helper points to.
		/// </summary>
		public ulong PartitionSize
		{
			get
			{
				unsafe
				{
					global::XSTREAMBASE* io = ioHandle;
					return io != null ? *Module1.GetMultiFileStreamSizePointer((MultiFileStreamBase*)io) : (ulong)0;
				}
			}
		}

		public ulong FileCount
		{
			get
			{
				unsafe
				{
					global::XSTREAMBASE* io = ioHandle;
					return io != null ? *Module1.GetMultiFileStreamCountPointer((MultiFileStreamBase*)io) : (ulong)0;
				}
			}
		}
	}
}
