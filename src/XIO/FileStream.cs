/*
 * Wraps a native file stream opened from a UTF-16 path and adds reopen and name queries to the
 * 64-bit members of XSTREAM64. Each member copies ioHandle to a local and returns false or null
 * when it is null. Every name property reads the same pointer, the 32-bit value in slot 9 of the
 * native object, as UTF-16 text.
 */
namespace XIO
{
	[System.Diagnostics.DebuggerStepThrough]
	unsafe public sealed class FileStream : XSTREAM64
	{
		/// <summary>
		/// Opens the file in the given mode. A file that cannot be opened leaves a stream with no
		/// open file and LastError Invalid.
		/// </summary>
		public FileStream(string FileName, XFileMode Mode)
		{
			ioHandle = (global::XSTREAMBASE*)Module1.OpenFileStreamW(FileName, Mode);
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Reopen([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool Writable)
		{
			global::XSTREAMBASE* io = ioHandle;
			// Writable is handed on to ReopenFileStreamW, and the overload below calls that helper
			// with the handle alone.
			return io != null ? Module1.ReopenFileStreamW((FileStreamW*)io, Writable) : false;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Reopen()
		{
			global::XSTREAMBASE* io = ioHandle;
			return io != null ? Module1.ReopenFileStreamW((FileStreamW*)io) : false;
		}

		public string Name
		{
			get
			{
				global::XSTREAMBASE* io = ioHandle;
				if (io != null)
				{
					unsafe
					{
						// new string(char*) copies characters up to the first null, so the native
						// name buffer has to stay terminated.
						return new string((char*)(*((uint*)io + 9)));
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
						return new string(Module1.GetFileNameW((char*)*((uint*)io + 9)));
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
						return new string(Module1.GetFileExtW((char*)*((uint*)io + 9)));
					}
				}
				else return null;
			}
		}

		public string FilePath
		{
			get
			{
				global::XSTREAMBASE* io = ioHandle;
				if (io == null) return null;
				var path = (char*)*((uint*)io + 9);

				var len = Module1.GetFilePathLenW(path);
				// GetFilePathLenW gives a character count, and only that prefix of the full name
				// is kept; a count of 0 yields no characters.
				return new string(path, 0, (int)len);
			}
		}
	}
}
