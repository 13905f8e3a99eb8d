// Stand-in for the J# class library (vjslib) java.io: a file to write bytes to (made anew).
using System.IO;

namespace java.io
{
	public class FileOutputStream : OutputStream
	{
		public FileOutputStream(string name) : base(new FileStream(name, FileMode.Create, FileAccess.Write))
		{
		}
	}
}
