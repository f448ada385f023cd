using System;
using System.IO;

namespace XIO.Tests
{
	/// <summary>
	/// A folder of its own for each test, removed afterwards.
	/// </summary>
	public abstract class TempFolder : IDisposable
	{
		protected readonly string Dir = Path.Combine(Path.GetTempPath(), "xio-" + Guid.NewGuid().ToString("N"));

		protected TempFolder()
		{
			Directory.CreateDirectory(Dir);
		}

		protected string PathOf(string name)
		{
			return Path.Combine(Dir, name);
		}

		public void Dispose()
		{
			Directory.Delete(Dir, true);
		}
	}
}
