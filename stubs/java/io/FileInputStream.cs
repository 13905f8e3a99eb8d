// Stand-in for the J# class library (vjslib) java.io: the bytes of a file, to read.
using System.IO;

namespace java.io
{
	public class FileInputStream : InputStream
	{
		public FileInputStream(string name) : base(new FileStream(name, FileMode.Open, FileAccess.Read))
		{
		}
	}
}
