using System;
using XIO;

// Writes typed values in both byte orders to a file, then reads them back through a MemoryStream
// over the file's bytes.
class Program
{
	static void Main()
	{
		string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "xio-example.bin");
		using (var file = new FileStream(path, XFileMode.Create))
		{
			file.Write(0x12345678, true);
			file.Write(0x12345678);
			file.Write(3.5, true);
			file.Write('X');
			Console.WriteLine("file: Position {0}, Length {1}", file.Position, file.Length);
		}

		byte[] bytes = System.IO.File.ReadAllBytes(path);
		using (var mem = new MemoryStream(bytes, (ulong)bytes.Length, XMemoryMode.Copy))
		{
			Console.WriteLine("big-endian int:    0x{0:X8}", mem.ReadInt32(true));
			Console.WriteLine("little-endian int: 0x{0:X8}", mem.ReadInt32());
			Console.WriteLine("big-endian double: {0}", mem.ReadDouble(true));
			Console.WriteLine("char:              {0}", mem.ReadWChar());
			Console.WriteLine("memory: Position {0}, Length {1}", mem.Position, mem.Length);
		}
		System.IO.File.Delete(path);
	}
}
