/*
 * Drives a local application server and edits zip archives for the designers. ServerLauncher takes
 * the install directory from column 2 of row 0 of table 0 of a settings DataSet and the
 * credentials from row 0 of table 2. It runs scripts under that directory's bin folder as hidden
 * processes with bounded waits. EntryEnumerableAdapter turns a delegate that yields a Java
 * Enumeration into a .NET IEnumerable, so ZipUtil can walk zip entries with foreach. ZipUtil
 * extracts entries under a destination folder and rewrites an archive through a temporary file,
 * using Java streams for the byte copying.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Data;
using System.Collections;
using System.Runtime.InteropServices;
using java.io;
using java.util;
using java.util.zip;

namespace IBM.Data.Tools.GUI.Designers.ServerManagement
{
	public class ServerLauncher
	{
		private const int SW_HIDE = 0;
		private const int SW_NORMAL = 1;
		private const int SW_SHOWMINIMIZED = 2;
		private const int SW_SHOWMAXIMIZED = 3;
		private const int SW_SHOWNOACTIVATE = 4;
		private const int SW_MINIMIZE = 9;
		[DllImport("user32.dll")]
		static extern IntPtr GetWindowThreadProcessId(IntPtr hWnd,IntPtr ProcessID);
		[DllImport("user32.dll")]
		static extern bool ShowWindowAsync(IntPtr hWnd, int flags);
		
		/// <summary>
		/// WaitForExit only bounds how long this call blocks; a process still running after the
		/// timeout keeps running, and its result is not checked. The periods passed in are
		/// milliseconds, so 90000 is 90 seconds.
		/// </summary>
		public static void RunProcess(String TheCommand,String TheCommandArgs, int WaitForExitPeriod)
		{
			Process process = new Process();
			ProcessStartInfo startInfo = new ProcessStartInfo();
			startInfo.WindowStyle = ProcessWindowStyle.Hidden;
			startInfo.UseShellExecute = true;
			startInfo.FileName = TheCommand;
			startInfo.Arguments = TheCommandArgs;
			process.StartInfo = startInfo;
			process.Start();
			process.WaitForExit(WaitForExitPeriod);
		}

		/// <summary>
		/// Removes embedded double quotes and wraps the value in quotes, so ab"c becomes "abc" and
		/// null becomes an empty quoted string.
		/// </summary>
		private static String QuoteArgument(String value)
		{
			return "\"" + (value == null ? "" : value.Replace("\"", "")) + "\"";
		}

		/// <summary>
		/// Starts bin\tomcat5.exe under the configured directory with no arguments and waits up to
		/// 90 seconds. Every exception is swallowed, including a missing table, row or column.
		/// </summary>
		public static void StartTomcat(DataSet dsXmlSettings, String runDir)
		{
			try
			{
				String startCommand = "";
				String startArgs = "";
				startCommand = dsXmlSettings.Tables[0].Rows[0].ItemArray[2].ToString();
				startCommand = startCommand +"\\bin\\tomcat5.exe";
				//do not pass path to executible
				startArgs ="";
				RunProcess(startCommand, startArgs, 90000);
			}
			catch
			{ 
			}
		}

		/// <summary>
		/// Stops, starts, then deploys, in that order. Only the stop step swallows errors, so
		/// deployment still proceeds when the server was not running. Failures in the start or
		/// deploy steps propagate.
		/// </summary>
		public static void DeployServer(DataSet dsXmlSettings, String earPath)
		{
			//stop geronimo
			try
			{
				String stopCommand = "";
				String stopArgs = "";
				stopCommand = dsXmlSettings.Tables[0].Rows[0].ItemArray[2].ToString();
				stopCommand = stopCommand +"\\bin\\shutdown.bat";
				// The user comes from column 0 and the password from column 1 of row 0 of table 2,
				// each passed through QuoteArgument.
				stopArgs =" --user " + QuoteArgument(dsXmlSettings.Tables[2].Rows[0].ItemArray[0].ToString())
						+ " --password " + QuoteArgument(dsXmlSettings.Tables[2].Rows[0].ItemArray[1].ToString());
				RunProcess(stopCommand, stopArgs, 40000);
			}
			catch
			{
			}

			//start server before deploying
			
			String startCommand = dsXmlSettings.Tables[0].Rows[0].ItemArray[2].ToString();
			startCommand = startCommand + "\\bin\\geronimo.bat";
			// The 90-second wait bounds how long startup can run before the deploy command is
			// issued.
			RunProcess(startCommand, " run ", 90000);
			
			// deploy ear file
			String deployCommand = dsXmlSettings.Tables[0].Rows[0].ItemArray[2].ToString();
			deployCommand = deployCommand + "\\bin\\deploy.bat";
			String deployCommandArgs = " --user " + QuoteArgument(dsXmlSettings.Tables[2].Rows[0].ItemArray[0].ToString())
				+ " --password " + QuoteArgument(dsXmlSettings.Tables[2].Rows[0].ItemArray[1].ToString())
				+ " deploy "
				+ QuoteArgument(earPath);
			RunProcess(deployCommand, deployCommandArgs, 40000);
		}

		/// <summary>
		/// Copies recursively and overwrites existing files. targetDir must be non-empty because
		/// its last character is read, and it gets a trailing separator so file names can be
		/// appended directly.
		/// </summary>
		public static void CopyDirectoryTree(String sourceDir, String targetDir)
		{
			if (targetDir[targetDir.Length - 1] != System.IO.Path.DirectorySeparatorChar)
				targetDir = targetDir + System.IO.Path.DirectorySeparatorChar;
			if (!Directory.Exists(targetDir))
				Directory.CreateDirectory(targetDir);

			String[] entries = Directory.GetFileSystemEntries(sourceDir);
			foreach (String entry in entries)
			{
				if (Directory.Exists(entry))
					CopyDirectoryTree(entry, targetDir + System.IO.Path.GetFileName(entry));
				else
					System.IO.File.Copy(entry, targetDir + System.IO.Path.GetFileName(entry), true);
			}
		}
	}

	public class EntryEnumerableAdapter : System.Collections.IEnumerable
		{
			private ServerManagement.EntryEnumerator en;

			public EntryEnumerableAdapter(ServerManagement.EntryEnumerator e)
			{
				// A null delegate is rejected at construction rather than on first enumeration.
				if (e == null) throw new ArgumentException();
				en = e;
			}
			public IEnumerator GetEnumerator ()
			{
				// Each call returns a fresh enumerator, and the delegate is not invoked until
				// MoveNext or Reset.
				return new EntryEnumerator (en);
			}
			private class EntryEnumerator : IEnumerator
			{
				private ServerManagement.EntryEnumerator source;
				private Enumeration en;
				private Object current;

				public EntryEnumerator (ServerManagement.EntryEnumerator e)
				{
					source = e;
				}
				Object IEnumerator.Current 
				{
					get 
					{
						return current;
					}
				}
				public void Reset()
				{
					// Calls the delegate again to get a new enumeration. A null result raises
					// InvalidOperationException.
					en = source();
					if (en == null)
					{
						throw new InvalidOperationException();
					}
				}
				/// <summary>
				/// The first call triggers Reset. At the end Current keeps the last element
				/// returned.
				/// </summary>
				public bool MoveNext()
				{
					if (en == null)
						Reset();
					bool hasMore = en.hasMoreElements();
					if (hasMore)
					{
						current = en.nextElement();
					}
					return hasMore;
				}
			}
		}

	public class ZipUtil
	{
		/// <summary>
		/// Prefix removed from file paths in UpdateZipEntries to form entry names, so it must be
		/// set before calling that method.
		/// </summary>
		public static string BasePath = "";
		public static void CopyStream(InputStream input, OutputStream output)
		{
			sbyte[] buffer = new sbyte[8 * 1024];
			int rlen;
	
			// Copies in 8 KB chunks until read returns a count of zero or less, which includes the
			// end-of-stream value -1.
			while ((rlen = input.read(buffer, 0, buffer.Length)) > 0)
			{
				output.write(buffer, 0, rlen);
			}
		}
	
		/// <summary>
		/// Writes every non-directory entry accepted by the filter (a null filter accepts all).
		/// Parent folders are created from each file's path, so directory entries are not needed.
		/// </summary>
		public static void ExtractEntries(ZipFile zipfile, string destination,
				ZipEntryFilter entryFilter)
		{
			java.util.zip.ZipEntry entry;
			string filename, dirname;
			InputStream stream;
	
			foreach(object aux in new EntryEnumerableAdapter(new EntryEnumerator(zipfile.entries)))
			{
				entry = (java.util.zip.ZipEntry)aux;
				if (!entry.isDirectory() && 
					(entryFilter == null || entryFilter(entry)))
				{
					stream = zipfile.getInputStream(entry);
					try
					{
						string entryPath = ResolveEntryPath(destination, entry.getName());
						filename = System.IO.Path.GetFileName(entryPath);
						dirname = System.IO.Path.GetDirectoryName(entryPath);

						Directory.CreateDirectory(dirname);
		            
						FileOutputStream output = new FileOutputStream(System.IO.Path.Combine(
							dirname, filename));             
						try
						{
							CopyStream(stream, output);
						}
						finally
						{
							output.close();
						}
					}
					finally
					{
						stream.close();
					}
				}
			}            
		}
	
		/// <summary>
		/// Returns the absolute entry path, or throws IOException if the entry escapes the
		/// destination. With destination C:\out, a/b.txt gives C:\out\a\b.txt, while ../x.txt gives
		/// C:\x.txt and is rejected. The trailing separator keeps C:\outside from matching C:\out,
		/// and the prefix test ignores case.
		/// </summary>
		private static string ResolveEntryPath(string destination, string entryName)
		{
			string basePath = System.IO.Path.GetFullPath(
				String.IsNullOrEmpty(destination) ? "." : destination);
			string separator = System.IO.Path.DirectorySeparatorChar.ToString();
			if (!basePath.EndsWith(separator))
				basePath = basePath + separator;
			string fullPath = System.IO.Path.GetFullPath(
				System.IO.Path.Combine(destination, entryName));
			if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
				throw new System.IO.IOException("Zip entry is outside of the destination folder: " + entryName);
			return fullPath;
		}
	
		/// <summary>
		/// Writes an archive with no entries, then opens it for reading.
		/// </summary>
		public static ZipFile CreateZipFile (string path)
		{
			(new java.util.zip.ZipOutputStream(new FileOutputStream(path))).close();
			return new ZipFile(path);
		}
	
		/// <summary>
		/// Copies the filtered entries to a temp file, appends the given files as deflated entries,
		/// then copies the temp file over the original and deletes it. The input ZipFile is closed,
		/// so callers must use the returned instance.
		/// </summary>
		public static ZipFile UpdateZipEntries (ZipFile zipfile, 
			ZipEntryFilter entryFilter, string[] files)
		{
			string filename = zipfile.getName();
			string temp = System.IO.Path.GetTempFileName();
            
			java.util.zip.ZipOutputStream zos = 
				new java.util.zip.ZipOutputStream(new FileOutputStream(temp));
			try
			{
				CopyEntries(zipfile, zos, entryFilter);

				if (files != null)
				{
					foreach(string file in files)
					{
						string actualFile = "";
						//strip the drive letter now
						actualFile = file.Remove(0, System.IO.Path.GetPathRoot(file).Length);
						actualFile = actualFile.Replace(BasePath.Substring(System.IO.Path.GetPathRoot(BasePath).Length), "");

						java.util.zip.ZipEntry entry = new java.util.zip.ZipEntry(actualFile);
						entry.setMethod(java.util.zip.ZipEntry.DEFLATED);
                    
						zos.putNextEntry(entry);
						try
						{
							FileInputStream stream = new FileInputStream(file);
							try
							{
								CopyStream(stream, zos);
							}
							finally
							{
								stream.close();
							}
						}
						finally
						{
							// Closed in finally so the output stream is never left inside an open
							// entry.
							zos.closeEntry();
						}
					}
				}
			}
			finally
			{
				zos.close();
			}

			// Closed before the copy so the original file can be overwritten.
			zipfile.close();

			System.IO.File.Copy(temp, filename, true);
			System.IO.File.Delete(temp);

			return new ZipFile(filename);
		}

		public static void CopyEntries(ZipFile zipfile, 
			java.util.zip.ZipOutputStream zipos)
		{
			// A null filter copies every entry.
			CopyEntries(zipfile, zipos, null);
		}

		/// <summary>
		/// Copies each accepted entry, directories included, by reusing the source entry object and
		/// streaming its data into the open output.
		/// </summary>
		public static void CopyEntries(ZipFile zipfile, 
			java.util.zip.ZipOutputStream zipos, ZipEntryFilter entryFilter)
		{
			java.util.zip.ZipEntry entry;
			InputStream stream;
			foreach(object aux in new EntryEnumerableAdapter(new EntryEnumerator(zipfile.entries)))
			{
				entry = (java.util.zip.ZipEntry)aux;
				if (entryFilter == null || entryFilter(entry))
				{
					stream = zipfile.getInputStream(entry);
					try
					{
						// The source entry object is reused, so its name and method carry over to
						// the new archive. The compressed size is cleared so it is recomputed on write.
						entry.setCompressedSize(-1);
						zipos.putNextEntry(entry);
						try
						{
							CopyStream(stream, zipos);
						}
						finally
						{
							zipos.closeEntry();
						}
					}
					finally
					{
						stream.close();
					}
				}
			}
		}
	}
}
