using System.IO;

namespace IBM.Data.Tools.db2vcxml
{
	/// <summary>
	/// Names of the files that the designers generate.
	/// </summary>
	public class FileUtil
	{
		/// <summary>
		/// Turns a name into one that a file of generated code can have: each character that no
		/// file name may hold becomes "_".
		/// </summary>
		public static void fixNameToFileFriendlyCodeGen(ref string name)
		{
			if (name == null)
				return;
			foreach (char c in Path.GetInvalidFileNameChars())
				name = name.Replace(c, '_');
		}
	}
}
