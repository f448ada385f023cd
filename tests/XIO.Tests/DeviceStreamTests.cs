/*
 * Runs the sector-based device stream against a 2048-byte image of bytes 0..250 repeating, so
 * neighbours across a sector edge differ. xUnit builds a new instance per test, so the constructor
 * rewrites the image each time. The tests cover reads across sectors, end of data, refused writes,
 * close and reopen, and paths that open nothing.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace XIO.Tests
{
	public class DeviceStreamTests : TempFolder
	{
		private readonly string image;
		private readonly byte[] bytes = Enumerable.Range(0, 2048).Select(i => (byte)(i % 251)).ToArray();

		public DeviceStreamTests()
		{
			image = PathOf("disk.img");
			File.WriteAllBytes(image, bytes);
		}

		[Fact]
		public void SectorSizeLengthAndAValueAcrossASectorBoundary()
		{
			using (var d = new DeviceStream(image, XIOFlags.Little))
			{
				Assert.Equal(512u, d.SectorSize);
				Assert.Equal(2048ul, d.Length);
				Assert.Equal(image, d.Name);
				// Four bytes from 510 span the 512-byte sector edge, so the read must join two
				// sectors; it leaves the position at 514.
				d.SeekSet(510);
				Assert.Equal(System.BitConverter.ToInt32(bytes, 510), d.ReadInt32());
				Assert.Equal(514ul, d.Position);
				// SeekEnd(2) lands at 2046, which leaves exactly one Int16; the next read returns
				// 0 with EndOfFile.
				d.SeekEnd(2);
				Assert.Equal(System.BitConverter.ToInt16(bytes, 2046), d.ReadInt16());
				Assert.Equal(0, d.ReadInt16());
				Assert.Equal(IOError.EndOfFile, d.LastError);
			}
		}

		[Fact]
		public void AWriteWithoutWritableFails()
		{
			using (var d = new DeviceStream(image, XIOFlags.Little))
			{
				Assert.False(d.Write(1));
				Assert.Equal(IOError.Write, d.LastError);
			}
			Assert.Equal(bytes, File.ReadAllBytes(image));
		}

		[Fact]
		public void AfterCloseAndReopenWritableAPartialSectorWriteKeepsTheRest()
		{
			using (var d = new DeviceStream(image, XIOFlags.Little))
			{
				d.Close();
				Assert.Equal(0, d.ReadInt32());
				Assert.Equal(IOError.Invalid, d.LastError);
				d.ResetError();
				Assert.True(d.Reopen(true));
				Assert.True(d.Reopen());
				// After Reopen(true), a plain Reopen() still allows writing. This big-endian write
				// at 1022..1025 crosses the 1024 edge, and the file check proves both sectors keep
				// their other bytes.
				d.SeekSet(1022);
				Assert.True(d.Write(0x11223344, true));
				Assert.Equal(1026ul, d.Position);
			}
			byte[] expected = (byte[])bytes.Clone();
			expected[1022] = 0x11;
			expected[1023] = 0x22;
			expected[1024] = 0x33;
			expected[1025] = 0x44;
			Assert.Equal(expected, File.ReadAllBytes(image));
		}

		[Fact]
		public void AMissingPathOrAWideNameOpensNothing()
		{
			using (var d = new DeviceStream(PathOf("none"), XIOFlags.Writable))
			{
				Assert.Equal(IOError.Invalid, d.LastError);
				Assert.False(d.Reopen());
				Assert.Equal(0, d.ReadInt32());
			}
			// A name holding U+0100 reports WChar, as the device keeps its path as a narrow
			// string.
			using (var d = new DeviceStream(PathOf("\u0100"), XIOFlags.Little))
			{
				Assert.Equal(IOError.WChar, d.LastError);
				Assert.False(d.Reopen(false));
			}
		}
	}
}
