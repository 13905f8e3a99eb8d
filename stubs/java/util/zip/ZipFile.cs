// Stand-in for the J# class library (vjslib) java.util.zip: a zip archive to read, handing on to
// System.IO.Compression.
using System.Collections;
using System.IO;
using System.IO.Compression;
using java.io;

namespace java.util.zip
{
	/// <summary>
	/// Reads a zip archive through System.IO.Compression; entries() names each entry only, so
	/// getMethod reports DEFLATED even for a stored entry, unlike java.util.zip.
	/// </summary>
	public class ZipFile
	{
		private readonly string name;
		private readonly ZipArchive archive;

		public ZipFile(string name)
		{
			this.name = name;
			archive = System.IO.Compression.ZipFile.OpenRead(name);
		}

		public string getName()
		{
			return name;
		}

		/// <summary>
		/// The entries of the archive, in its order.
		/// </summary>
		public Enumeration entries()
		{
			ArrayList list = new ArrayList();
			foreach (ZipArchiveEntry entry in archive.Entries)
				list.Add(new ZipEntry(entry.FullName));
			return new ListEnumeration(list);
		}

		public InputStream getInputStream(ZipEntry entry)
		{
			ZipArchiveEntry found = archive.GetEntry(entry.getName());
			if (found == null)
				throw new FileNotFoundException(entry.getName());
			return new InputStream(found.Open());
		}

		public void close()
		{
			archive.Dispose();
		}

		private class ListEnumeration : Enumeration
		{
			private readonly IEnumerator items;
			private bool more;

			public ListEnumeration(IEnumerable list)
			{
				items = list.GetEnumerator();
				more = items.MoveNext();
			}

			public bool hasMoreElements()
			{
				return more;
			}

			public object nextElement()
			{
				object current = items.Current;
				more = items.MoveNext();
				return current;
			}
		}
	}
}
