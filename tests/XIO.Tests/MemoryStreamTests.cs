/*
 * Tests the memory stream over copied and pinned arrays. It covers round trips of every value type
 * in both byte orders, seeking and its limits, end-of-data and overflow errors, and the state
 * after Close and Dispose. It also checks the array arguments, and that the flag byte keeps the
 * byte order and the last error apart.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

namespace XIO.Tests
{
	public unsafe class MemoryStreamTests
	{
		[Fact]
		public void EveryTypeRoundTripsInBothByteOrdersOnACopy()
		{
			// Each pass writes 42 bytes; with the two blocks and the final Int32 the stream holds
			// 91 of its 120 bytes.
			var arr = new byte[120];
			using (var s = new MemoryStream(arr, 0, (ulong)arr.Length, XMemoryMode.Copy))
			{
				foreach (bool big in new[] { false, true })
				{
					Assert.True(s.Write((short)-2, big));
					Assert.True(s.Write((ushort)65000, big));
					Assert.True(s.Write('\u20AC', big));
					Assert.True(s.Write(-7, big));
					Assert.True(s.Write(4000000000u, big));
					Assert.True(s.Write(1.5f, big));
					Assert.True(s.Write(-9L << 40, big));
					Assert.True(s.Write(ulong.MaxValue - 1, big));
					Assert.True(s.Write(Math.PI, big));
				}
				Assert.Equal(2u, s.WriteBlock(2, 0xFE));
				Assert.Equal(1ul, s.WriteBlock64(1, 1));
				Assert.True(s.Write(0x01020304, true));
				s.SeekSet(0);
				foreach (bool big in new[] { false, true })
				{
					Assert.Equal((short)-2, s.ReadInt16(big));
					Assert.Equal((ushort)65000, s.ReadUInt16(big));
					Assert.Equal('\u20AC', s.ReadWChar(big));
					Assert.Equal(-7, s.ReadInt32(big));
					Assert.Equal(4000000000u, s.ReadUInt32(big));
					Assert.Equal(1.5f, s.ReadFloat(big));
					Assert.Equal(-9L << 40, s.ReadInt64(big));
					Assert.Equal(ulong.MaxValue - 1, s.ReadUInt64(big));
					Assert.Equal(Math.PI, s.ReadDouble(big));
				}
				// ReadByte takes the first 0xFE, ReadChar reads the second as signed -2, and
				// ReadBool reads the block's 1 as true. The last Int32, written big-endian, reads
				// little-endian as 0x04030201.
				Assert.Equal(0xFE, s.ReadByte());
				Assert.Equal((sbyte)-2, s.ReadChar());
				Assert.True(s.ReadBool());
				Assert.Equal(0x04030201, s.ReadInt32(false));
				Assert.Equal(IOError.NoErr, s.LastError);
			}
			// Copy writes only to the stream's own buffer, so the caller's array stays all zero.
			Assert.All(arr, b => Assert.Equal(0, b));
		}

		[Fact]
		public void InPlaceWritesLandInTheCallersArrayAtIdxInTheDefaultOrder()
		{
			var arr = new byte[10];
			// Length 100 is clamped to the 8 bytes left after idx 2. Big makes the plain Write
			// big-endian until BigEndian is cleared.
			using (var s = new MemoryStream(arr, 2, 100, XMemoryMode.Big))
			{
				Assert.True(s.BigEndian);
				Assert.Equal(8ul, s.Length);
				Assert.True(s.Write(0x01020304));
				s.BigEndian = false;
				Assert.True(s.Write(0x01020304));
				s.SeekSet(0);
				Assert.Equal(0x04030201, s.ReadInt32());
			}
			Assert.Equal(new byte[] { 0, 0, 1, 2, 3, 4, 4, 3, 2, 1 }, arr);
		}

		[Fact]
		public void SeekPositionLengthAndSearchMax()
		{
			using (var s = new MemoryStream(new byte[16], 16, XMemoryMode.Copy))
			{
				s.SeekSet(10);
				Assert.Equal(10ul, s.Position);
				s.SeekCur(-4);
				Assert.Equal(6ul, s.Position);
				s.SeekEnd(3);
				Assert.Equal(13ul, s.Position);
				Assert.Equal(16ul, s.Length);
				Assert.Equal(16u, s.IntLength);
				// SearchMax(n) is the last start with n bytes left: 16 - 4 = 12. It gives 0 when n
				// exceeds the length.
				Assert.Equal(12ul, s.SearchMax(4));
				Assert.Equal(0ul, s.SearchMax(17));

				// From 13, a step of -14 would go below 0, so the seek is refused with Param and
				// the position stays. The end, 16, is a valid target, while 17 is not.
				s.SeekCur(-14);
				Assert.Equal(IOError.Param, s.LastError);
				Assert.Equal(13ul, s.Position);
				s.ResetError();
				s.SeekSet(17);
				Assert.Equal(IOError.Param, s.LastError);
				s.ResetError();
				s.SeekSet(16);
				Assert.Equal(IOError.NoErr, s.LastError);
			}
		}

		[Fact]
		public void ReadsPastTheEndAndWritesThatDoNotFitSetAnError()
		{
			using (var s = new MemoryStream(new byte[] { 1, 2, 3 }, 3, XMemoryMode.Copy))
			{
				s.SeekSet(2);
				Assert.Equal(0, s.ReadInt32());
				Assert.Equal(IOError.EndOfFile, s.LastError);
				s.ResetError();
				Assert.Equal(IOError.NoErr, s.LastError);
				// ReadBool also reports EndOfFile, so the failed four-byte read did not leave
				// position 2 with its byte readable.
				Assert.False(s.ReadBool());
				Assert.Equal(IOError.EndOfFile, s.LastError);

				s.ResetError();
				s.SeekSet(1);
				// An Int32 at 1 needs 4 bytes but only 2 remain, so the write fails and the stream
				// does not grow. WriteBlock64 writes the 3 bytes that fit, returns 3 and sets
				// Write.
				Assert.False(s.Write(0x7777));
				Assert.Equal(IOError.Write, s.LastError);
				Assert.Equal(3ul, s.Length);
				s.ResetError();
				s.SeekSet(0);
				Assert.Equal(3ul, s.WriteBlock64(10, 9));
				Assert.Equal(IOError.Write, s.LastError);
			}
			var none = new XSTREAM64();
			Assert.Equal(IOError.Invalid, none.LastError);
			Assert.Equal(0, none.ReadInt32());
			Assert.False(none.Write(1));
		}

		[Fact]
		public void CloseUnpinsAndDisposeDeletesTheStream()
		{
			var arr = new byte[4];
			var s = new MemoryStream(arr, 0, 4);
			FieldInfo hndl = typeof(MemoryStream).GetField("_hndl", BindingFlags.NonPublic | BindingFlags.Instance);
			// Without Copy the array is pinned in _hndl, read here through reflection, and Close
			// must free it.
			Assert.True(((GCHandle)hndl.GetValue(s)).IsAllocated);
			s.Flush();
			s.Close();
			Assert.False(((GCHandle)hndl.GetValue(s)).IsAllocated);
			Assert.Equal(0, s.ReadInt16());
			Assert.Equal(IOError.Invalid, s.LastError);
			Assert.False(s.Write((short)5));
			Assert.Equal(new byte[4], arr);

			s.Dispose();
			// A second Dispose does nothing; afterwards Length reads 0 and Position
			// ulong.MaxValue.
			s.Dispose();
			Assert.Equal(IOError.Invalid, s.LastError);
			Assert.Equal(0ul, s.Length);
			Assert.Equal(ulong.MaxValue, s.Position);
		}

		[Fact]
		public void ANullArrayOrAnIdxOutsideItIsRefused()
		{
			Assert.ThrowsAny<ArgumentException>(() => new MemoryStream(null, 0, 1));
			Assert.ThrowsAny<ArgumentException>(() => new MemoryStream(new byte[4], 4, 1));
			Assert.False(Module1.IndexWithin(null, 0));
			Assert.True(Module1.IndexWithin(new byte[3], 2));
			Assert.False(Module1.IndexWithin(new byte[3], 3));
		}

		[Fact]
		public void TheFlagByteKeepsTheByteOrderAndTheErrorApart()
		{
			byte* io = stackalloc byte[32];
			// The stack block has the base's 32-byte layout; flag byte 0x53 carries 3 in its low
			// nibble and an error in its high one.
			io[4] = 0x53;
			Module1.SetParamError((global::XSTREAMBASE*)io);
			// SetParamError replaces only the high nibble, which gives 0x13, and clearing leaves
			// 0x03. A null stream is accepted without throwing.
			Assert.Equal(0x13, io[4]);
			Assert.Equal(IOError.Param, Module1.GetStreamBaseError((global::XSTREAMBASE*)io));
			Module1.ClearStreamBaseError((global::XSTREAMBASE*)io);
			Assert.Equal(0x03, io[4]);
			Module1.SetParamError(null);

			using (var s = new MemoryStream(new byte[2], 2, XMemoryMode.Big | XMemoryMode.Copy))
			{
				s.ReadInt32();
				// Changing the order leaves the EndOfFile error in place, and ResetError leaves
				// the order.
				s.BigEndian = false;
				Assert.False(s.BigEndian);
				Assert.Equal(IOError.EndOfFile, s.LastError);
				s.BigEndian = true;
				Assert.True(s.BigEndian);
				Assert.Equal(IOError.EndOfFile, s.LastError);
				s.ResetError();
				Assert.True(s.BigEndian);
			}
		}
	}
}
