// Stand-in for the J# class library (vjslib) java.io: a stream of bytes to write, handing on to a
// System.IO.Stream.
using System.IO;

namespace java.io
{
	public class OutputStream
	{
		private readonly Stream inner;

		public OutputStream(Stream inner)
		{
			this.inner = inner;
		}

		/// <summary>
		/// The stream written to.
		/// </summary>
		internal Stream Inner
		{
			get { return inner; }
		}

		public virtual void write(sbyte[] b, int off, int len)
		{
			inner.Write((byte[])(object)b, off, len);
		}

		public virtual void close()
		{
			inner.Dispose();
		}
	}
}
