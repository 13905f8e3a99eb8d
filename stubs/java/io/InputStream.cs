// Stand-in for the J# class library (vjslib) java.io: a stream of bytes to read, handing on to a
// System.IO.Stream.
using System.IO;

namespace java.io
{
	public class InputStream
	{
		private readonly Stream inner;

		public InputStream(Stream inner)
		{
			this.inner = inner;
		}

		/// <summary>
		/// Reads up to len bytes into b from off; -1 at the end of the stream, as Java's read.
		/// </summary>
		public virtual int read(sbyte[] b, int off, int len)
		{
			int count = inner.Read((byte[])(object)b, off, len);
			return count == 0 && len > 0 ? -1 : count;
		}

		public virtual void close()
		{
			inner.Dispose();
		}
	}
}
