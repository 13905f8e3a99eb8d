// Stand-in for the J# class library (vjslib) java.util.zip: writes a zip archive to a stream, entry
// by entry, handing on to System.IO.Compression.
using System.IO;
using System.IO.Compression;
using java.io;

namespace java.util.zip
{
	public class ZipOutputStream : OutputStream
	{
		private readonly ZipArchive archive;
		private Stream entryStream;

		public ZipOutputStream(OutputStream output) : base(output.Inner)
		{
			archive = new ZipArchive(output.Inner, ZipArchiveMode.Create);
		}

		/// <summary>
		/// Starts an entry; what is written next is its content, until closeEntry.
		/// </summary>
		public void putNextEntry(ZipEntry entry)
		{
			closeEntry();
			CompressionLevel level = entry.getMethod() == ZipEntry.STORED ? CompressionLevel.NoCompression : CompressionLevel.Optimal;
			entryStream = archive.CreateEntry(entry.getName().Replace('\\', '/'), level).Open();
		}

		public override void write(sbyte[] b, int off, int len)
		{
			entryStream.Write((byte[])(object)b, off, len);
		}

		public void closeEntry()
		{
			if (entryStream != null)
				entryStream.Dispose();
			entryStream = null;
		}

		public override void close()
		{
			closeEntry();
			archive.Dispose();
		}
	}
}
