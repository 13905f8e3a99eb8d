// Stand-in for CreateWr.exe, the tools' packer of a web service project: CreateWr <project folder>
// <archive> zips the folder's files and folders (paths inside the archive relative to it) into the
// archive, made anew. The paths are Windows paths as the web service designer writes them; their
// backslashes are read as this system's separators.
using System;
using System.IO;
using System.IO.Compression;

namespace CreateWr
{
	public static class CreateWr
	{
		public static int Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: CreateWr <project folder> <archive>");
				return 2;
			}
			string folder = args[0].Replace('\\', Path.DirectorySeparatorChar);
			string archive = args[1].Replace('\\', Path.DirectorySeparatorChar);
			if (File.Exists(archive))
				File.Delete(archive);
			ZipFile.CreateFromDirectory(folder, archive);
			return 0;
		}
	}
}
