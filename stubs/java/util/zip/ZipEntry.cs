// Stand-in for the J# class library (vjslib) java.util.zip: an entry of a zip archive, by name (a
// name ending in "/" is a folder).
namespace java.util.zip
{
	public class ZipEntry
	{
		public const int STORED = 0;
		public const int DEFLATED = 8;

		private readonly string name;
		private int method = DEFLATED;

		public ZipEntry(string name)
		{
			this.name = name;
		}

		public string getName()
		{
			return name;
		}

		public bool isDirectory()
		{
			return name.EndsWith("/");
		}

		public int getMethod()
		{
			return method;
		}

		public void setMethod(int method)
		{
			this.method = method;
		}

		/// <summary>
		/// The archive writer always works the compressed size out as it writes, so none is kept.
		/// </summary>
		public void setCompressedSize(long size)
		{
		}
	}
}
