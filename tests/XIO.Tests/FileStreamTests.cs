/*
 * Tests the file stream on real files in a temporary folder: the byte order set at open or per
 * call, read-only and writable reopening, Create against SCreate, the name parts of the path and a
 * missing file. The wide and narrow path helpers are checked against one shared table.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace XIO.Tests
{
	public unsafe class FileStreamTests : TempFolder
	{
		[Fact]
		public void ValuesWrittenInBothOrdersReadBackWithOpenR()
		{
			string path = PathOf("a.bin");
			using (var f = new FileStream(path, XFileMode.Create | XFileMode.Big))
			{
				Assert.True(f.Write(0x01020304));
				Assert.True(f.Write(0x01020304, false));
				Assert.True(f.Write(2.25));
				Assert.Equal(16ul, f.Length);
				Assert.Equal(16ul, f.Position);
			}
			Assert.Equal(new byte[] { 1, 2, 3, 4, 4, 3, 2, 1 }, File.ReadAllBytes(path).Take(8));

			using (var f = new FileStream(path, XFileMode.OpenR))
			{
				// Without Big the default is little-endian, so the first value needs
				// ReadInt32(true) and the plain read gets the second.
				Assert.False(f.BigEndian);
				Assert.Equal(0x01020304, f.ReadInt32(true));
				Assert.Equal(0x01020304, f.ReadInt32());
				f.SeekEnd(8);
				Assert.Equal(2.25, f.ReadDouble(true));
				Assert.Equal(0, f.ReadInt32());
				Assert.Equal(IOError.EndOfFile, f.LastError);
			}
		}

		[Fact]
		public void AReadOnlyStreamRefusesWritesUntilReopenedWritable()
		{
			string path = PathOf("b.bin");
			File.WriteAllBytes(path, new byte[] { 0, 0, 0, 0, 9 });
			using (var f = new FileStream(path, XFileMode.OpenR))
			{
				Assert.False(f.Write(7));
				Assert.Equal(IOError.Write, f.LastError);
				Assert.Equal(new byte[] { 0, 0, 0, 0, 9 }, File.ReadAllBytes(path));

				f.ResetError();
				// Reopen(true) makes the stream writable and starts again at offset 0, so 7 lands
				// on the first byte. Flush makes it visible to File.ReadAllBytes.
				Assert.True(f.Reopen(true));
				Assert.True(f.Write(7));
				f.Flush();
				Assert.Equal(new byte[] { 7, 0, 0, 0, 9 }, File.ReadAllBytes(path));
				// A plain Reopen() also restarts at 0 and keeps writing allowed, and Close pushes
				// the 8 out.
				Assert.True(f.Reopen());
				Assert.True(f.Write(8));
				f.Close();
				Assert.Equal(new byte[] { 8, 0, 0, 0, 9 }, File.ReadAllBytes(path));

				Assert.True(f.Reopen(false));
				Assert.Equal(8, f.ReadInt32());
				Assert.False(f.Write(1));
			}
		}

		[Fact]
		public void CreateEmptiesTheFileAndSCreateKeepsIt()
		{
			string path = PathOf("c.bin");
			File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
			using (var f = new FileStream(path, XFileMode.SCreate))
			{
				Assert.Equal(3ul, f.Length);
				Assert.True(f.Write((short)5));
			}
			using (var f = new FileStream(path, XFileMode.Create))
			{
				Assert.Equal(0ul, f.Length);
			}
			using (var f = new FileStream(PathOf("new.bin"), XFileMode.SCreate))
			{
				Assert.Equal(IOError.NoErr, f.LastError);
				Assert.True(f.Write((short)5));
			}
			Assert.Equal(2, File.ReadAllBytes(PathOf("new.bin")).Length);
		}

		[Fact]
		public void NameShortNameFileExtAndFilePath()
		{
			Directory.CreateDirectory(PathOf("sub"));
			string path = PathOf("sub/c.bin");
			using (var f = new FileStream(path, XFileMode.Create))
			{
				Assert.Equal(path, f.Name);
				Assert.Equal("c.bin", f.ShortName);
				Assert.Equal(".bin", f.FileExt);
				Assert.Equal(PathOf("sub/"), f.FilePath);
			}
		}

		[Fact]
		public void AMissingFileLeavesAStreamWithNoFile()
		{
			using (var f = new FileStream(PathOf("missing.bin"), XFileMode.OpenR))
			{
				Assert.Equal(IOError.Invalid, f.LastError);
				Assert.False(f.Reopen());
				Assert.False(f.Reopen(true));
				Assert.Equal(0, f.ReadInt32());
				Assert.Equal(0ul, f.Length);
			}
			Assert.False(File.Exists(PathOf("missing.bin")));
		}

		/// <summary>
		/// Each row gives the name after the last slash or backslash, the extension taken only from
		/// a dot in that name, and the length of the directory prefix. A trailing separator leaves
		/// the whole string as the name, and null gives nulls and 0.
		/// </summary>
		[Theory]
		[InlineData("a/b/c", "c", "", 4)]
		[InlineData("dir/", "dir/", "", 0)]
		[InlineData("a\\b.txt", "b.txt", ".txt", 2)]
		[InlineData("no_dot", "no_dot", "", 0)]
		[InlineData("d.x/name", "name", "", 4)]
		[InlineData("", "", "", 0)]
		[InlineData(null, null, null, 0)]
		public void PathRules(string path, string name, string ext, uint pathLen)
		{
			fixed (char* w = path)
			{
				Assert.Equal(name, Wide(Module1.GetFileNameW(w)));
				Assert.Equal(ext, Wide(Module1.GetFileExtW(w)));
				Assert.Equal(pathLen, Module1.GetFilePathLenW(w));
			}
			// The narrow helpers get an ASCII copy with an added terminator, or a null pointer for
			// the null row.
			fixed (byte* a = path == null ? null : Encoding.ASCII.GetBytes(path + "\0"))
			{
				Assert.Equal(name, Narrow(Module1.GetFileNameA((sbyte*)a)));
				Assert.Equal(ext, Narrow(Module1.GetFileExtA((sbyte*)a)));
				Assert.Equal(pathLen, Module1.GetFilePathLenA((sbyte*)a));
			}
		}

		/// <summary>
		/// Reads up to the terminator and maps null to null, so the null row compares.
		/// </summary>
		private static string Wide(char* s)
		{
			return s == null ? null : new string(s);
		}

		private static string Narrow(sbyte* s)
		{
			return s == null ? null : new string(s);
		}
	}
}
