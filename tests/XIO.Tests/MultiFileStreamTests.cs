/*
 * Tests a stream that joins numbered part files into one byte range: the constructor writes parts
 * of 4, 4 and 2 bytes, and each test opens part.000 to work across the joins.
 */
using System.IO;
using Xunit;

namespace XIO.Tests
{
	public class MultiFileStreamTests : TempFolder
	{
		public MultiFileStreamTests()
		{
			File.WriteAllBytes(PathOf("part.000"), new byte[] { 0, 1, 2, 3 });
			File.WriteAllBytes(PathOf("part.001"), new byte[] { 4, 5, 6, 7 });
			File.WriteAllBytes(PathOf("part.002"), new byte[] { 8, 9 });
			// Counting stops at the first number that is missing.
			File.WriteAllBytes(PathOf("part.004"), new byte[] { 10 });
		}

		[Fact]
		public void ValuesAcrossPartBoundariesReadBack()
		{
			using (var m = new MultiFileStream(PathOf("part.000"), XIOFlags.Little))
			{
				m.SeekSet(2);
				// Offsets 2 to 5 span part.000 and part.001, so little-endian gives 0x05040302.
				Assert.Equal(0x05040302, m.ReadInt32());
				Assert.Equal(6ul, m.Position);
				Assert.Equal(0x09080706, m.ReadInt32());
				m.SeekSet(3);
				// Passing true yields 0x0304, the big-endian order of offsets 3 and 4.
				Assert.Equal(0x0304, m.ReadInt16(true));
				// This lands on offset 9, leaving one byte for a two-byte read.
				m.SeekEnd(1);
				Assert.Equal(0, m.ReadInt16());
				Assert.Equal(IOError.EndOfFile, m.LastError);
			}
		}

		[Fact]
		public void SizesCountAndNames()
		{
			using (var m = new MultiFileStream(PathOf("part.000"), XIOFlags.Little))
			{
				// The partition size matches part.000; part.004 is not counted, so three files
				// hold 10 bytes.
				Assert.Equal(4ul, m.PartitionSize);
				Assert.Equal(3ul, m.FileCount);
				Assert.Equal(10ul, m.Length);
				Assert.Equal(PathOf("part.000"), m.Name);
				Assert.Equal("part.000", m.ShortName);
				Assert.Equal(".000", m.FileExt);
				Assert.Equal(Dir + "/", m.FilePath);
			}
		}

		[Fact]
		public void AWritableStreamWritesAcrossABoundaryIntoBothFiles()
		{
			using (var m = new MultiFileStream(PathOf("part.000"), XIOFlags.Little))
			{
				Assert.False(m.Write(1));
				Assert.Equal(IOError.Write, m.LastError);
			}
			using (var m = new MultiFileStream(PathOf("part.000"), XIOFlags.Writable | XIOFlags.Big))
			{
				m.SeekSet(3);
				// Big-endian puts 10, 11, 12, 13 at offsets 3 to 6: one byte in part.000, three in
				// part.001.
				Assert.True(m.Write(0x0A0B0C0D));
				m.SeekSet(8);
				// Only two bytes remain, so this returns false, yet 1 and 2 land in part.002.
				Assert.False(m.Write(0x01020304));
				Assert.Equal(10ul, m.Length);
			}
			Assert.Equal(new byte[] { 0, 1, 2, 10 }, File.ReadAllBytes(PathOf("part.000")));
			Assert.Equal(new byte[] { 11, 12, 13, 7 }, File.ReadAllBytes(PathOf("part.001")));
			Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(PathOf("part.002")));
		}

		[Fact]
		public void AMissingFirstPartLeavesNoOpenFile()
		{
			using (var m = new MultiFileStream(PathOf("none.000"), XIOFlags.Little))
			{
				Assert.Equal(IOError.Invalid, m.LastError);
				Assert.Equal(0ul, m.PartitionSize);
				Assert.Equal(0ul, m.FileCount);
				Assert.Equal(0, m.ReadInt32());
			}
		}
	}
}
