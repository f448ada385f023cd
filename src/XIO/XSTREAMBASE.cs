/*
 * Holds a pointer to a native stream object and builds typed reads and writes, byte order, error
 * state, close, flush and disposal on Module1 helpers. Every member copies ioHandle to a local,
 * skips the native call when it is null and returns a neutral value instead. Several members share
 * a flags byte at offset 4 of the native object: bit 0 is the default byte order, used by each
 * overload without a bigEndian argument, and the upper four bits hold the last error code. The
 * constructor only sets the handle to null.
 */
namespace XIO
{
	[System.Diagnostics.DebuggerStepThrough]
	unsafe public partial class XSTREAMBASE : System.IDisposable
	{
		/// <summary>
		/// FileStream, DeviceStream and MultiFileStream set this from Module1 open helpers. Members
		/// cast it to whichever native type the called helper takes, so the object behind it has to
		/// match that type.
		/// </summary>
		protected global::XSTREAMBASE* ioHandle;

		public XSTREAMBASE()
		{
			ioHandle = null;
		}

		public bool BigEndian
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				global::XSTREAMBASE* io = ioHandle;
				// Example: a flags byte of 0x21 has bit 0 set, so this returns true, and the same
				// byte gives LastError 2.
				return io != null ? (*((sbyte*)io + 4) & 1) != 0 : false;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				unsafe
				{
					global::XSTREAMBASE* io = ioHandle;
					// This replaces only bit 0. Because & binds tighter than ^, the expression is
					// v ^ (old & 1) ^ old. With old 0x21 and value false: 0 ^ 1 = 1, then 1 ^ 0x21
					// = 0x20, and the error bits are left intact.
					if (io != null) *((sbyte*)io + 4) = (sbyte)((((value ? 1 : 0) ^ *((sbyte*)io + 4) & 1) ^ *((sbyte*)io + 4)));
				}
			}
		}

		public byte LastError
		{
			get
			{
				unsafe
				{
					global::XSTREAMBASE* io = ioHandle;
					// Masking with 255 before the shift stops the signed byte from sign-extending.
					// For example, 0xA1 is -95 as an sbyte; & 255 gives 161, and >> 4 gives 10
					// (ImgAlloc) instead of a wrapped 250. A missing native object reports
					// Invalid.
					if (io != null) return (byte)((*((sbyte*)io + 4) & 255) >> 4);
					else return IOError.Invalid;
				}
			}
		}

		public void ResetError()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				// & 15 clears the error nibble to NoErr and keeps the low four bits, so the
				// byte-order bit survives; 0x51 becomes 0x01.
				if (io != null) *((sbyte*)io + 4) = (sbyte)(*((sbyte*)io + 4) & 15);
			}
		}

		/// <summary>
		/// Virtual so that MemoryStream can free its GCHandle after the native close. ioHandle is
		/// left unchanged, so members called after Close still pass the same pointer to Module1.
		/// </summary>
		public virtual void Close()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				if (io != null) Module1.CloseStream(io);
			}
		}

		public void Flush()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				if (io != null) Module1.FlushStream(io);
			}
		}

		/// <summary>
		/// With no native object this returns 0, the same as a real zero byte. LastError, which
		/// reports Invalid in that case, tells the two apart.
		/// </summary>
		public byte ReadByte()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadByte(io) : (byte)0;
			}
		}

		/// <summary>
		/// Reads one signed byte, not a UTF-16 character; ReadWChar reads those.
		/// </summary>
		public sbyte ReadChar()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadSByte(io) : (sbyte)0;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool ReadBool()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				// Returns false both for a stored false and when there is no native object.
				return io != null ? Module1.ReadBool(io) : false;
			}
		}

		/// <summary>
		/// Each multi-byte read and write has two overloads. This form takes the byte order from
		/// the caller, and the other passes bit 0 of the flags byte, the same bit that BigEndian
		/// gets and sets.
		/// </summary>
		public short ReadInt16([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadShort(io, bigEndian) : (short)0;
			}
		}

		/// <summary>
		/// The flags byte is read on every call, so a change to BigEndian applies to the next read
		/// at once.
		/// </summary>
		public short ReadInt16()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadShort(io, (*((sbyte*)io + 4) & 1) != 0) : (short)0;
			}
		}

		public ushort ReadUInt16([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadUShort(io, bigEndian) : (ushort)0;
			}
		}

		public ushort ReadUInt16()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadUShort(io, (*((sbyte*)io + 4) & 1) != 0) : (ushort)0;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
		public char ReadWChar([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadChar(io, bigEndian) : (char)0;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
		public char ReadWChar()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadChar(io, (*((sbyte*)io + 4) & 1) != 0) : (char)0;
			}
		}

		public int ReadInt32([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadInt(io, bigEndian) : 0;
			}
		}

		public int ReadInt32()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadInt(io, (*((sbyte*)io + 4) & 1) != 0) : 0;
			}
		}

		public uint ReadUInt32([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadUInt(io, bigEndian) : (uint)0;
			}
		}

		public uint ReadUInt32()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadUInt(io, (*((sbyte*)io + 4) & 1) != 0) : (uint)0;
			}
		}

		public float ReadFloat([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadFloat(io, bigEndian) : (float)0;
			}
		}

		public float ReadFloat()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadFloat(io, (*((sbyte*)io + 4) & 1) != 0) : (float)0;
			}
		}

		public long ReadInt64([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadLong(io, bigEndian) : (long)0;
			}
		}

		public long ReadInt64()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadLong(io, (*((sbyte*)io + 4) & 1) != 0) : (long)0;
			}
		}

		public ulong ReadUInt64([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadULong(io, bigEndian) : (ulong)0;
			}
		}

		public ulong ReadUInt64()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadULong(io, (*((sbyte*)io + 4) & 1) != 0) : (ulong)0;
			}
		}

		public double ReadDouble([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadDouble(io, bigEndian) : 0;
			}
		}

		public double ReadDouble()
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.ReadDouble(io, (*((sbyte*)io + 4) & 1) != 0) : 0;
			}
		}

		/// <summary>
		/// Each Write returns the helper's result, or false when there is no native object. The
		/// overload is chosen by the argument's static type: 5 binds to Write(int), 5u to
		/// Write(uint), 5L to Write(long), and a byte argument to Write(short), because C# prefers
		/// the signed 16-bit target. Cast the argument to pick another width.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(double val, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteDoubleFrom(io, val, bigEndian) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(double val)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteDoubleFrom(io, val, (*((sbyte*)io + 4) & 1) != 0) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(ulong val, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteULongFrom(io, val, bigEndian) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(ulong val)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteULongFrom(io, val, (*((sbyte*)io + 4) & 1) != 0) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(long val, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteLongFrom(io, val, bigEndian) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(long val)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteLongFrom(io, val, (*((sbyte*)io + 4) & 1) != 0) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(float val, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteFloatFrom(io, val, bigEndian) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(float val)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteFloatFrom(io, val, (*((sbyte*)io + 4) & 1) != 0) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(uint val, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteUIntFrom(io, val, bigEndian) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(uint val)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteUIntFrom(io, val, (*((sbyte*)io + 4) & 1) != 0) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(int val, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteIntFrom(io, val, bigEndian) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(int val)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteIntFrom(io, val, (*((sbyte*)io + 4) & 1) != 0) : false;
			}
		}

		/// <summary>
		/// A char argument binds here and goes to WriteCharFrom, not to the ushort overload.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char val, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteCharFrom(io, val, bigEndian) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char val)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteCharFrom(io, val, (*((sbyte*)io + 4) & 1) != 0) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(ushort val, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteUShortFrom(io, val, bigEndian) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(ushort val)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteUShortFrom(io, val, (*((sbyte*)io + 4) & 1) != 0) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(short val, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bigEndian)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteShortFrom(io, val, bigEndian) : false;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Write(short val)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.WriteShortFrom(io, val, (*((sbyte*)io + 4) & 1) != 0) : false;
			}
		}

		/// <summary>
		/// Passes the count and fill byte to Module1.FillBlock and casts its result to uint, while
		/// WriteBlock64 returns the same call's result uncast. With no native object it returns 0.
		/// </summary>
		public uint WriteBlock(uint len, byte data)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? (uint)Module1.FillBlock(io, len, data) : (uint)0;
			}
		}

		/// <summary>
		/// Same as above, with fill byte 0.
		/// </summary>
		public uint WriteBlock(uint len)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? (uint)Module1.FillBlock(io, len, 0) : (uint)0;
			}
		}

		/// <summary>
		/// Takes a 64-bit count, for lengths that do not fit in uint.
		/// </summary>
		public ulong WriteBlock64(ulong len, byte data)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.FillBlock(io, len, data) : (ulong)0;
			}
		}

		public ulong WriteBlock64(ulong len)
		{
			unsafe
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.FillBlock(io, len, 0) : (ulong)0;
			}
		}

		/// <summary>
		/// Only a true argument releases anything, through ReleaseNative. MemoryStream's override
		/// closes the stream and frees its GCHandle before calling this with true.
		/// </summary>
		virtual protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool a)
		{
			if (a) ReleaseNative();
		}

		public void Dispose()
		{
			Dispose(true);
			// Called after Dispose(true) so that the runtime skips finalization of an object that
			// has already been cleaned up.
			System.GC.SuppressFinalize(this);
		}
	}
}
